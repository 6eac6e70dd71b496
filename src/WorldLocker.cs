/*
 * Shows a world button as Locked or Play from the MaxUnlocked PlayerPrefs value, and a press on an
 * open world turns one set of objects on and another off. The world number is parsed from the
 * object's name after its first ten characters, and a world is open when that number is at most
 * MaxUnlocked/20 + 1, truncated.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldLocker : MonoBehaviour{
	public GameObject[] ButtonPressActivatedItems;
	public GameObject[] ButtonPressDeactivatedItems;
	private GameObject LockImage;
	private GameObject WorldPlayText;
	private int worldNum;


	void Awake () {
		LockImage = transform.FindChild("LockImage").gameObject;
		WorldPlayText = transform.FindChild("PlayText").gameObject;
		worldNum = int.Parse(this.gameObject.name.Substring(10));
		// Example: MaxUnlocked 45 gives 2.25 + 1, truncated to 3, so worlds 1 to 3 show Play.
		if (worldNum > (int)((PlayerPrefs.GetInt("MaxUnlocked") / 20.0f) + 1)) {
			WorldPlayText.GetComponent<Text>().text = "Locked";
			LockImage.SetActive(true);
		}else{
			WorldPlayText.GetComponent<Text>().text = "Play";
			LockImage.SetActive(false);
		}
	}

	void OnEnable () {
		if (worldNum > (int)((PlayerPrefs.GetInt("MaxUnlocked") / 20.0f) + 1)) {
			WorldPlayText.GetComponent<Text>().text = "Locked";
			LockImage.SetActive(true);
		}else{
			WorldPlayText.GetComponent<Text>().text = "Play";
			LockImage.SetActive(false);
		}
		
	}

	public void ButtonPressed(){
		int maxWorldUnlocked = (int)((PlayerPrefs.GetInt("MaxUnlocked") / 20.0f) + 1);
		if (worldNum <= maxWorldUnlocked) {
			int i = ButtonPressActivatedItems.Length;
			while (i > 0) {
				i--;
				ButtonPressActivatedItems[i].SetActive(true);
			}
			
			i = ButtonPressDeactivatedItems.Length;
			while (i > 0) {
				i--;
				ButtonPressDeactivatedItems[i].SetActive(false);
			}
		}
	}	
}
