/*
 * Fills five Text fields with one score table chosen by column: 0 is all-time, 1 weekly and 2
 * daily, all read from GameController, and each array must hold at least five entries. Any other
 * column leaves all five strings null, and they are written that way.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePrinter : MonoBehaviour {
	public int column;
	public Text[] childTexts;

	public void Print () {
		string[] scoreStrings = new string[5];
		int[] getScore;

		if (column == 0) {
			getScore = GameController.ControlStation.getAllTime();
			for (int i = 0; i < 5; i++) {
				scoreStrings[i] = getScore[i] + "";
			}
		} else if (column == 1) {
			getScore = GameController.ControlStation.getWeekly();
			for (int i = 0; i < 5; i++) {
				scoreStrings[i] = getScore[i] + "";
			}
		} else if (column == 2) {
			getScore = GameController.ControlStation.getDaily();
			for (int i = 0; i < 5; i++) {
				scoreStrings[i] = getScore[i] + "";
			}
		}

		for (int i = 0; i < 5; i++) {
			childTexts[i].text = scoreStrings[i];
		}
	}
}
