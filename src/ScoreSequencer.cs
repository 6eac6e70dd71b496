/*
 * Refreshes GameController's time state first, so the all-time, weekly and daily printers then
 * redraw from the refreshed tables.
 */
using UnityEngine;

public class ScoreSequencer : MonoBehaviour {
	public ScorePrinter AlltimePanel;
	public ScorePrinter WeeklyPrinter;
	public ScorePrinter DailyPrinter;

	public void SequenceTheScore () {
		GameController.ControlStation.RefreshTime();
		AlltimePanel.Print();
		WeeklyPrinter.Print();
		DailyPrinter.Print();
	}
}
