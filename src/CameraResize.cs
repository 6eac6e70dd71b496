/*
 * Enlarges the orthographic camera view to a half-height of 17; BorderResizer calls this on narrow
 * screens.
 */
using UnityEngine;

public class CameraResize : MonoBehaviour {

	public void GetBig(){
		gameObject.GetComponent<Camera> ().orthographicSize = 17;
	}
}
