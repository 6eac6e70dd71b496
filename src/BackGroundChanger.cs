/*
 * Picks the background sprite by level band, swapping it only when the band changes.
 */
using UnityEngine;

public class BackGroundChanger : MonoBehaviour {

	public static BackGroundChanger BackGround;

	public Sprite[] BackGroundArt;
	private int currentSegment;
	// Use this for initialization
	void Start () {
		BackGround = this;
		currentSegment = -1;
	}

	public void BeginLevel(int level){
		// Levels 1–10 use segment 0 and levels 11–20 use segment 1; BackGroundArt needs an entry
		// for every band reached.
		int segment = (level - 1) / 10;
		if (segment != currentSegment) {
			gameObject.GetComponent<SpriteRenderer> ().sprite = BackGroundArt [segment];
			currentSegment = segment;
		}
	}

	public void MainMenuLoad(){
		// Index 6 is used for the main menu.
		gameObject.GetComponent<SpriteRenderer> ().sprite = BackGroundArt [6];
	}
}
