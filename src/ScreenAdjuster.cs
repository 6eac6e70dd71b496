using UnityEngine;

public class ScreenAdjuster : MonoBehaviour {

	public float screenWidth;
	public float screenHeight;
	
// Use this for initialization
	void Start () {
		// Scale equals the pixel size read once here: a 1080×1920 screen gives scale (1080, 1920,
		// 1). Later resolution changes are not picked up.
		this.screenWidth = Screen.width;
		this.screenHeight = Screen.height;
		Vector3 newScale = new Vector3(this.screenWidth, this.screenHeight, 1.0f);
		this.transform.localScale = newScale;

		Debug.Log("Screen width: " + this.screenWidth + " Screen Height: " + this.screenHeight);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
