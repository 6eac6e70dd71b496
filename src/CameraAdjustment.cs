using UnityEngine;

public class CameraAdjustment : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Forces 1280x720 fullscreen whatever the device.
		Screen.SetResolution (1280, 720, true);
	}
}
