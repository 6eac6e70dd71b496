/*
 * Keeps the running score and shows it as "Score: N". NewGame must run before AddScore because it
 * fetches the Text component. GameEnded plays the end animation, passes the points to
 * GameController and sets TouchPad.endAnim, so the next press calls ResetPos. ResetPos reverses
 * the animation, restores the label's anchor, scale and height, and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {
	public static Score instance;                    //singleton
	public TouchPad touchAreaScript;				//holds the weird ball drag script
	private Text scoreText;
	private Animator anim;							
	private int point;

	void Awake () {
		instance = this;
		anim = this.gameObject.GetComponent<Animator>();
	}

	public void NewGame () {		
		this.point = 0;
		this.scoreText = this.gameObject.GetComponent<Text>();
		this.scoreText.text = "Score: " + this.point;
	}

	public void AddScore (int amount) {
		this.point += amount;
		this.scoreText.text = "Score: " + this.point;
	}

	public void GameEnded () {
		this.anim.SetTrigger("AnimStart");
		this.touchAreaScript.endAnim = true;
		GameController.ControlStation.AddScore(this.point);
		this.point = 0;
	}

	public void ResetPos () {
		this.anim.SetTrigger("AnimEnd");
		this.touchAreaScript.endAnim = false;

		RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();
		Vector2 anchor = rectTransform.anchorMin;
		anchor.y = 0.9f;
		rectTransform.anchorMin = anchor;
		Vector3 scale = rectTransform.localScale;
		scale.x = 0.41666f;
		scale.y = 0.41666f;
		rectTransform.localScale = scale;
		Vector2 delta = rectTransform.sizeDelta;
		delta.y = 0.0f;
		rectTransform.sizeDelta = delta;
		GameController.ControlStation.ReturnMainMenu();
	}
}
