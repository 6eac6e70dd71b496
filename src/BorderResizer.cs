/*
 * Sizes a side border Image to the screen aspect ratio between 960/660 and 1280/720. At 1.77 and
 * above, fixed widths are used. At or below 960/660, the border is hidden and the camera is
 * enlarged. In between, the width scales linearly: aspect 1.6 gives bot ≈ 0.45, so the left border
 * is ≈ 38.7 and the right ≈ 37.4.
 */
using UnityEngine;
using UnityEngine.UI;

public class BorderResizer : MonoBehaviour {

	public bool isLeft;
	public CameraResize Camera;

	// Use this for initialization
	void Start () {
		Image temp = gameObject.GetComponent<Image> ();
		float deltaSizeSmal = 960f / 660f; //1.4545
		float deltaSizeBig = 1280f / 720f; //1.7777
		float deltaCurrent = (Screen.width * 1.0f) / (Screen.height * 1.0f) ;
		float top =  deltaSizeBig - deltaSizeSmal;
		float bot = deltaCurrent - deltaSizeSmal;
		bot /= top;
		Vector2 newSize = temp.rectTransform.localScale;
		if (deltaCurrent >= 1.77f) {
			if (isLeft)
				newSize.x = 830f / 10;
			else
				newSize.x = 780 / 10;
		} else if (deltaCurrent <= deltaSizeSmal) {
			gameObject.SetActive (false);
			Camera.GetBig ();
		} else {
			if (isLeft)
				newSize.x = bot * 86;
			else
				newSize.x = bot * 83;
		}
		// The height keeps the image's localScale.y, since newSize started from localScale.
		temp.rectTransform.sizeDelta = newSize;	
	}
}
