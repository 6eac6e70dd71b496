/*
 * Spends five gems via DeltaGems and refreshes the gem label. A result of 0 calls GameOver; any
 * other result calls GemCont.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemContinue : MonoBehaviour {

	public void ButtonPressed()
	{
		var gs = GameController.ControlStation;
		int i = gs.DeltaGems (-5);
		GemCountRenamer.GemCount.ReCalibrate ();
		if (i == 0) {
			gs.GameOver ();		
		} else {
			gs.GemCont ();
		}
	}
}
