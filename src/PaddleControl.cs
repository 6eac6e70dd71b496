/*
 * Drives the paddle and any balls stuck to it. FixedUpdate moves the paddle from the touchpad,
 * clamped inside the border, and fires two bolts every 0.5 s while lasers are on and no ball is
 * held. Held balls follow the paddle at their contact offset and are released on a touch lift in
 * Update or FixedUpdate. PaddleCollider clears start, adds balls, turns on firing and resizes the
 * paddle, and Stop and Continue set pause.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class PaddleControl : MonoBehaviour {
	public float speed;
	public GameObject northBorder;
	public GameObject bolt;
	public TouchPad touchPad;

	public AudioClip lazerClip;
	public AudioSource audioS;

	private Vector2 touchOrigin = -Vector2.one;
	private bool immFire, lazer, start,pause;
	private float fireRate, fireTime;
	private float sizeHalf, originSizeHalf, screenWidth, borderWidth, smoother;

	private Rigidbody2D rb2D;
	private SpriteRenderer spriteRend;

	private List<BallControl> balls;
	private Transform LeftGunPosition;
	private Transform RightGunPosition;

	void Start () {
		touchPad = TouchPad.Control;
		pause = false;
		start = true;
		lazer = false;
		immFire = false;
		fireRate = 0.5f;
		fireTime = 0f;
		// Scales touch movement with screen width: 800 px gives 1, and 1300 px gives 1 + 5 * 0.04
		// = 1.2.
		smoother = 1f+(Screen.width-800)/100f*0.04f;
		spriteRend = GetComponentInChildren<SpriteRenderer>();
		// Unscaled half width; Resize moves it in quarters to match the 0.25 scale steps.
		originSizeHalf = gameObject.GetComponent<BoxCollider2D> ().size.x / 2f;
		sizeHalf = originSizeHalf;
		screenWidth = Screen.width;
		northBorder = GameObject.FindGameObjectWithTag ("NBorder");
		// The north border's world x scale is used as the playfield width.
		borderWidth = northBorder.transform.lossyScale.x;				//final improvement for paddle clamp
		rb2D = GetComponent<Rigidbody2D> ();
		balls = new List<BallControl> ();
		LeftGunPosition = this.transform.FindChild ("LazerLeftSpawn");
		RightGunPosition = this.transform.FindChild ("LazerRightSpawn");
	}

	/* we need the velocity of ball to fire projectile this frame */
	public void FireNow() {
		immFire = true;
	}

	public void AddBall(BallControl ball) {
		if (!balls.Contains(ball)) {
			balls.Add(ball);
		}
	}

	public bool GetStart() {
		return start;
	}

	public void SetStart(bool state) {
		start = state;
	}

	public bool GetFire() {
		return lazer;
	}

	public void SetFire(bool state) {
		lazer = state;
	}

	/// <summary>
	/// 1 and -1 step by a quarter of the original half width, and -2 sets it to half. From 1, a
	/// grow gives 1.25; other values change nothing.
	/// </summary>
	public void Resize(int value) {
		if (value == 1) {
			sizeHalf += (originSizeHalf/4f);
		} else if (value == -1) {
			sizeHalf -= (originSizeHalf/4f);
		} else if (value == -2) {
			sizeHalf = (originSizeHalf/2f);
		}
		Debug.Log ("resized");
	}	

	/// <summary>
	/// A touch phase lasts one rendered frame, which may run no physics step, so a lift that
	/// FixedUpdate did not see still releases the held balls here.
	/// </summary>
	void Update () {
		if (!start && !pause && Input.touchCount >= 1 && Input.touches [0].phase == TouchPhase.Ended) {
			foreach (BallControl ball in balls) {
				ball.speed = ball.getOldSpeed();
			}
			balls.Clear ();
		}
	}

	void FixedUpdate () {
		// The fire timer keeps counting during pause and the start phase.
		fireTime += Time.fixedDeltaTime;
		if (!start && !pause) {
			float leftRight = 0;

			// A step that fires skips the touch, so the paddle stays where it is for that step.
			if (lazer && fireTime >= fireRate && balls.Count == 0) {
				fireTime = 0;
				GameObject.Instantiate (bolt, LeftGunPosition.position, Quaternion.identity);
				GameObject.Instantiate (bolt, RightGunPosition.position, Quaternion.identity);

				audioS.clip = lazerClip;
				audioS.Play ();


			} else if (Input.touchCount >= 1) {
				/* smoothen the movement */
				Touch t = Input.touches [0];
				leftRight = (touchPad.GetDirection().x)*smoother;

				if (t.phase == TouchPhase.Ended) {
					if (balls.Count > 0) {
						foreach (BallControl ball in balls) {
							ball.speed = ball.getOldSpeed();
						}
						balls.Clear ();
					}
				}
			} else {
				// Without a touch nothing moves this step.
				return;
			}

			/* screen width to unity scaler */
			leftRight = leftRight * borderWidth / screenWidth;
			// Keeps both paddle edges inside the border, since the paddle centre stays within plus
			// or minus border/2 - sizeHalf.
			rb2D.position = new Vector2 (Mathf.Clamp (rb2D.position.x+leftRight, (-borderWidth/2)+sizeHalf, (borderWidth/2)-sizeHalf), rb2D.position.y);
			if (balls.Count > 0) {
				foreach (BallControl ballcontrol in balls) {
					float contact = ballcontrol.GetContact ();
					Vector2 ballpos = ballcontrol.gameObject.transform.position;
					// Held balls keep their y and follow the paddle x plus their contact offset.
					ballcontrol.gameObject.transform.position = new Vector2 (rb2D.position.x+contact, ballpos.y );
				}
			}
		}
	}

	/// <summary>
	/// Only sets the flag that Update and FixedUpdate check.
	/// </summary>
	public void Stop() {
		pause = true;
	}
	public void Continue() {
		pause = false;
	}
}
