/*
 * Writes text to this object's Text. Print appends to a kept running string, while PrintRenew only
 * replaces what is shown, so the next Print brings back the accumulated string.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileDataPath : MonoBehaviour {

	string Mainstr;
	// Use this for initialization
	void Start () {
	}

	public void Print(string str)
	{
		Mainstr = Mainstr+ " " + str;
		this.gameObject.GetComponent<Text> ().text = Mainstr;

	}
	public void PrintRenew(string str)
	{
		this.gameObject.GetComponent<Text> ().text = str;
	}

}
