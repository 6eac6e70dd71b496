/*
 * Writes the GameController gem count into this object's Text as " x N". ReCalibrate reruns Start
 * to refresh it. The static GemCount is set only once Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemCountRenamer : MonoBehaviour {
	public static GemCountRenamer GemCount;
	// Use this for initialization
	void Start () {
		GemCount = this; 
		var txt = this.gameObject.GetComponent<Text>();
		var x = GameController.ControlStation.GetGems ();
		txt.text = " x " + x;
	}

	public void ReCalibrate ()
	{
		Start ();
	}

}
