/*
 * Sets the toggle's sprite and label from the SFX PlayerPrefs key: 0 or a missing key shows off
 * and "Off", and any other value shows "On". Change rereads the key after it is set and needs the
 * Image that Start cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class SFXButtonFader : MonoBehaviour {
	public Sprite SoundOn;
	public Sprite SoundOff;
	public Text SoundText;
	private Image sfxImage;
	
	void Start () { 
		sfxImage = this.gameObject.GetComponent<Image> ();
		if (PlayerPrefs.GetInt ("SFX") == 0) {
			sfxImage.sprite = SoundOff;
			SoundText.text = "Off";
		} else {
			sfxImage.sprite = SoundOn;
			SoundText.text = "On";
		}
	}
	
	public void Change () {
		if (PlayerPrefs.GetInt ("SFX") == 0) {
			sfxImage.sprite = SoundOff;
			SoundText.text = "Off";
		} else {
			sfxImage.sprite = SoundOn;
			SoundText.text = "On";
		}
	}
}
