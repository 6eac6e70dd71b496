/*
 * Counts lives and shows them as icons, one fewer than the count. Lives of 2, 3 and 4 light that
 * many bars minus one, 1 or fewer shows nothing, and 5 or more shows the third bar plus an " x N"
 * label. Awake reads the starting count from GameController and hides everything.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeSystem : MonoBehaviour {

	public GameObject lifebar1;
	public GameObject lifebar2;
	public GameObject lifebar3;
	public GameObject lifetxt;
	private Text lifeText;

	private int lifes;
	private GameObject[] childs;
	private bool godMode = false;

	void Awake () {
		lifes = GameController.ControlStation.GetLife ();
		childs = new GameObject[4];
		childs [0] = lifebar1;
		childs [1] = lifebar2;
		childs [2] = lifebar3;
		childs [3] = lifetxt;
		lifeText = childs [3].GetComponent<Text>();
		for (int i = 0; i < 4; i++) {
			childs [i].SetActive (false);
		}
	}

	/// <summary>
	/// A deltaLife other than 1 or -1 leaves the count and only redraws. With 6 lives the third bar
	/// and the label " x 5" are shown.
	/// </summary>
	void tuneGfx (int deltaLife) {

		if (deltaLife == 1) {
			lifes++;
		} else if (deltaLife == -1) {
			lifes--;
		}

		//get what we got
		if (lifes <= 1) {
			childs [0].SetActive (false);
			childs [1].SetActive (false);
			childs [2].SetActive (false);
			childs [3].SetActive (false);
		} else if (lifes == 2) {
			childs [0].SetActive (true);
			childs [1].SetActive (false);
			childs [2].SetActive (false);
			childs [3].SetActive (false);
		} else if (lifes == 3) {
			childs [0].SetActive (true);
			childs [1].SetActive (true);
			childs [2].SetActive (false);
			childs [3].SetActive (false);
		} else if (lifes == 4) {
			childs [0].SetActive (true);
			childs [1].SetActive (true);
			childs [2].SetActive (true);
			childs [3].SetActive (false);
		} else {  //extra life
			childs [0].SetActive (false);
			childs [1].SetActive (false);
			childs [2].SetActive (true);
			childs [3].SetActive (true);

			lifeText.text = " x " + (lifes - 1);
		}
	}

	/// <summary>
	/// Sets the count to 1 without redrawing; the icons change on the next moreLife or loseLife.
	/// </summary>
	public void begin() {
		lifes = 1;
	}

	public void moreLife () {
		tuneGfx (1);
	}

	public void loseLife () {
		tuneGfx (-1);
	}
}
