/*
 * Sets up one level-select button. It finds the button's child widgets by name and derives its
 * level number from two object names, at 20 levels per panel. It labels the button Play or Locked
 * from the last finished level, picks a thumbnail and wires the click to LoadLevel. OnEnable
 * repeats the lock check each time the button is shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelRenamer : MonoBehaviour {
	private static Sprite[] Sprites;
	private static Sprite border;
	private Text levelText;
	private Text levelPlay;
	private Image levelImage;
	private Image borderImage;
	private GameObject GreyForeGround;
	private Button button;
	private Vector2 borderSize = new Vector2(150f,200f);

	void Awake () {
		// The sprite sheets are static, so the first button to wake loads them for all the others.
		if (Sprites == null) {
			Sprites = Resources.LoadAll<Sprite> ("SpriteSheets/SS");
			int i = 0;
			var b = Resources.LoadAll<Sprite>("SpriteSheets/Ingame");
			// Scans the Ingame sheet until the frame sprite turns up; if it is absent, the index
			// runs past the array and throws.
			while (border == null) {
				if (b[i].name == "level-frame@2x") {
					border = b [i];
				} else {
					i++;
				}
			}
		}
		button = this.gameObject.GetComponent<Button> ();
		var t = this.transform.FindChild ("LevelText").gameObject;
		levelText = t.GetComponent<Text> ();
		var t2 = this.transform.FindChild ("PlayText").gameObject;
		levelPlay = t2.GetComponent<Text> ();
		var g = this.transform.FindChild ("LevelImage").gameObject;
		levelImage = g.GetComponent<Image> ();
		var g2 = g.transform.FindChild("Border").gameObject;
		borderImage = g2.GetComponent<Image> ();
		g2.GetComponent<RectTransform>().sizeDelta = borderSize;
		GreyForeGround = this.transform.FindChild ("GreyForeGround").gameObject;
		string panelstr = this.transform.parent.parent.gameObject.name;
		// The Substring keeps the leading space, which int.Parse accepts, so "Panel 2" gives 2.
		int panelid = int.Parse (panelstr.Substring (panelstr.IndexOf (" ")));
		int imageid = int.Parse (this.gameObject.name.Substring (this.gameObject.name.IndexOf (" ") + 1));
		// Panel 2, image 5 gives 20 * 1 + 5 = 25.
		int absoluteLevel = 20 * (panelid - 1) + imageid;
		levelText.text = "Level " + absoluteLevel;
		var lastLevel = GameController.ControlStation.LastFinishedLevel ();

		// The level right after the last finished one is always playable.
		if ((lastLevel + 1) == absoluteLevel) {
			levelPlay.text = "Play";
			GreyForeGround.SetActive (false);
		} else if (absoluteLevel % 20 == 1 && (int)(absoluteLevel / 20f + 1f) != (int)(lastLevel / 20f + 1f)) {
			levelPlay.text = "Play";
			GreyForeGround.SetActive (false);
		} else {
			levelPlay.text = "Locked";
			GreyForeGround.SetActive (true);
		}

		// Levels 1 and 10 swap thumbnails; any other level N uses sprite N-1, so the SS sheet
		// needs at least as many sprites as there are levels.
		int demoLoad = absoluteLevel;
		if (demoLoad == 1) {
			demoLoad = 10;
		} else if (demoLoad == 10) {
			demoLoad = 1;
		}
		levelImage.sprite = Sprites [demoLoad-1];
		borderImage.sprite = border;
		// The lambda captures this call's absoluteLevel, so each button loads its own level.
		button.onClick.AddListener (() => GameControllerLoadLevel (absoluteLevel));
	}

	/// <summary>
	/// Awake runs before the first OnEnable, so GreyForeGround is already found here.
	/// </summary>
	void OnEnable()
	{
		var t2 = this.transform.FindChild ("PlayText").gameObject;
		levelPlay = t2.GetComponent<Text> ();
		string panelstr = this.transform.parent.parent.gameObject.name;
		int panelid = int.Parse (panelstr.Substring (panelstr.IndexOf (" ")));
		int imageid = int.Parse (this.gameObject.name.Substring (this.gameObject.name.IndexOf (" ") + 1));
		int absoluteLevel = 20 * (panelid - 1) + imageid;
		var lastLevel = GameController.ControlStation.LastFinishedLevel ();

		if ((lastLevel + 1) == absoluteLevel) {
			levelPlay.text = "Play";
			GreyForeGround.SetActive (false);
		} else if (absoluteLevel % 20 == 1 && (int)(absoluteLevel / 20f + 1f) != (int)(lastLevel / 20f + 1f)) {
			levelPlay.text = "Play";
			GreyForeGround.SetActive (false);
		} else {
			levelPlay.text = "Locked";
			GreyForeGround.SetActive (true);
		}

	}

	private void GameControllerLoadLevel(int requestedLevel)
	{
		GameController.ControlStation.LoadLevel (requestedLevel);
	}
}
