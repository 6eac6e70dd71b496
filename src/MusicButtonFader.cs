/*
 * Shows the music sprite and label from PlayerPrefs "Music". 0, which is also the value when the
 * key is missing, means Off; any other value means On.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicButtonFader : MonoBehaviour {

	public Sprite MusicOn;
	public Sprite MusicOff;
	private Image musicImage;
	public Text MusicText;
	// Use this for initialization
	void Start () 
	{
		musicImage = this.gameObject.GetComponent<Image> ();
		if (PlayerPrefs.GetInt ("Music") == 0) {
			musicImage.sprite = MusicOff;
			MusicText.text = "Off";
		}
		else {
			musicImage.sprite = MusicOn;
			MusicText.text = "On";
		}
	}

	/// <summary>
	/// Reads the preference and does not toggle it, so the caller must write "Music" before
	/// calling.
	/// </summary>
	public void Change()
	{
		if (PlayerPrefs.GetInt ("Music") == 0) {
			musicImage.sprite = MusicOff;
			MusicText.text = "Off";
		}
		else {
			musicImage.sprite = MusicOn;
			MusicText.text = "On";
		}
	}

}
