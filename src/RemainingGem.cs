/*
 * Writes the player's gem count from GameController into this object's Text, on first start and
 * again whenever the object is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemainingGem : MonoBehaviour {

	void Start () {
		string theText = "You Have " + GameController.ControlStation.GetGems() + "x ";
		this.gameObject.GetComponent<Text>().text = theText;
	}

	void OnEnable(){
		string theText = "You Have " + GameController.ControlStation.GetGems() + "x ";
		this.gameObject.GetComponent<Text>().text = theText;
	}
}
