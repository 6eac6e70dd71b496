/*
 * Handles trigger contacts on the paddle. A ball is bounced at an angle set by where it hit and is
 * held in place while magnet is on. The first hit ends the start phase, and each hit drops bricks
 * once code 17 has set fall. A power-up is applied by its PowerCode, adds 50 points and is
 * destroyed. The magnet, start and fall flags persist between contacts, and held balls are handed
 * to PaddleControl, which moves and releases them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaddleCollider : MonoBehaviour {

	private PaddleControl paddleControl;
	private bool fall = false;

	private bool magnet, start;
	private BoxCollider2D paddleBox;
	private CircleCollider2D ballCircle;
	public AudioClip Hit;
	public AudioClip PowerDown;
	public AudioClip Money;
	public AudioSource audioS;

	/// <summary>
	/// magnet starts on, so the first ball to land is held for launch.
	/// </summary>
	void Start () {
		paddleControl = gameObject.GetComponent<PaddleControl> ();
		start = true;
		paddleBox = gameObject.GetComponent<BoxCollider2D> ();
		fall = false;
		magnet = true;
	}


	void OnTriggerEnter2D (Collider2D other) {
		string otherTag = other.gameObject.tag;
		if (otherTag == "Ball") {
			/* get size of paddle */
			Vector2 scale = transform.localScale;
			// World size of the paddle, which changes as codes 1 to 3 alter localScale.x.
			Vector2 size = new Vector2 (paddleBox.size.x * scale.x, paddleBox.size.y * scale.y);

			/* Get ball info */
			GameObject ball = other.gameObject;
			ballCircle = ball.GetComponent<CircleCollider2D> ();
			BallControl bc = ball.GetComponent<BallControl> ();

			/* check if paddle contacted ball this frame */
			if (bc.isWalled) {
				return;
			}
			bc.isWalled = true;

			/* check by real value */
			int result = bc.SearchWalled ();
			if (result == 1) {
				return;
			}

			audioS.clip = Hit;
			audioS.Play ();
			//ball type set as 'wall bounced'
			bc.TouchType (-1);
			//multiplier destroyed after paddle
			GameController.ControlStation.AddMultp ();
			//speed back to normal
			bc.FastenPack ();

			float ballX = ball.transform.position.x;
			float contactX = ballX - transform.position.x;
			// Clamps the offset to the half width so the angle stays within range.
			if (contactX > size.x / 2) {
				contactX = size.x / 2;
			} else if (contactX < -size.x / 2) {
				contactX = -size.x / 2;
			}

			/* contact point times a constant, gives angle, constant needed [60,120] */
			float scaleMaker = 75f / (size.x / 2);
			float deg = (90f - contactX * scaleMaker) * Mathf.Deg2Rad;
			float x = Mathf.Cos (deg) * bc.getSpeed ();
			float y = Mathf.Sin (deg) * bc.getSpeed ();


			// Keeps each velocity component at least 1 so the ball never moves purely horizontally
			// or vertically, and x on the side of the paddle that the ball landed on; speeds under 1
			// would give NaN.
			if (Mathf.Abs (x) < 1) {
				// One unit of squared speed moves between the two components, so the total speed
				// is unchanged. At speed 5 and 89 degrees, x of 0.087 becomes 1.004 and y falls
				// from 4.999 to 4.898.
				x = (contactX < 0 ? -1 : 1) * Mathf.Sqrt (Mathf.Pow (x, 2) + 1);
				y = Mathf.Sqrt (Mathf.Pow (y, 2) - 1);
			}
			if (Mathf.Abs (y) < 1) {
				x = (contactX < 0 ? -1 : 1) * Mathf.Sqrt (Mathf.Pow (x, 2) - 1);
				y = Mathf.Sqrt (Mathf.Pow (y, 2) + 1);
			}


			bc.ChangeDirection (x, y);

			// start makes magnet paddle don't move
			if (magnet && Mathf.Abs (contactX) < (size.x / 2) * 0.9f) {
				/* the game starts by ball touching paddle, magnet here means
				 * it sticks to paddle and fires it from a wanted position
				 */
				float safeDistance = gameObject.transform.position.y + (ballCircle.radius * 1.7f) + size.y / 2;
				ball.transform.position = new Vector3 (ball.transform.position.x, safeDistance, 0);
				// The speed is saved so PaddleControl can restore it when the touch lifts.
				bc.setOldSpeed (bc.speed);
				bc.speed = 0;
				// The stored offset lets PaddleControl keep the ball at the same spot as the
				// paddle moves.
				bc.SetContact (contactX);
				paddleControl.AddBall (bc);
			}

			// Only the first hit ends the start phase, and it also turns magnet off until code 4
			// turns it back on.
			if (start) {
				paddleControl.SetStart (false);
				start = false;
				magnet = false;
			}

			// Once code 17 sets fall, every later bounce calls FallBricks.
			if (fall) {
				GameController.ControlStation.FallBricks();
			}

		} else if (otherTag == "PowerUp") {

			/* handle the negative powerUps */
			int code = other.gameObject.GetComponent<PowerType> ().PowerCode;
			// Runs for every power-up caught, whatever its code.
			GameController.ControlStation.SplitPop ();
			// Codes 1 and 2 step scale x by 0.25 within 0.5 to 1.5, and code 3 sets it to 0.5.
			// Resize keeps PaddleControl's clamp width in step.
			if (code <= 3) {
				Vector3 scl = gameObject.transform.localScale;
				if (code == 1) {
					//paddle grow in size
					if (scl.x < 1.5f) {
						scl.x += 0.25f;
						gameObject.transform.localScale = scl;
						paddleControl.Resize (1);
					}
					// The PowerHouse counter is updated even when the paddle is already at full
					// size.
					PowerUpDrops.PowerHouse.paddleSize (-1);
				} else if (code == 2) {
					//decreases by 25%
					if (scl.x > 0.5f) {
						scl.x -= 0.25f;
						gameObject.transform.localScale = scl;
						paddleControl.Resize (-1);
						audioS.clip = PowerDown;
						audioS.Play();
					}
					PowerUpDrops.PowerHouse.paddleSize (1);
				} else if (code == 3) {
					// decreses by 50%
					scl.x = 0.5f;
					gameObject.transform.localScale = scl;
					paddleControl.Resize (-2);
					PowerUpDrops.PowerHouse.paddleSize (1);
					audioS.clip = PowerDown;
					audioS.Play();
				}
			} else if (code == 4) {
				// The next hit inside the inner 90 percent of the paddle will be held.
				magnet = true;
				PowerUpDrops.PowerHouse.powerUp (-1);
			} else if (code == 5) {
				gameObject.transform.FindChild ("Lasers").gameObject.SetActive (true);
				paddleControl.SetFire (true);
				PowerUpDrops.PowerHouse.powerUp (-1);
			} else if (code == 6) {
				GameController.ControlStation.PenetBalls ();
				PowerUpDrops.PowerHouse.powerUp (-1);
			} else if (code == 7) {
				GameController.ControlStation.FireBalls ();
				PowerUpDrops.PowerHouse.powerUp (-1);
			} else if (code == 8) {
				GameController.ControlStation.SlowBalls ();
				PowerUpDrops.PowerHouse.ballSpeed (1);
			} else if (code == 9) {
				GameController.ControlStation.FastenBalls ();
				PowerUpDrops.PowerHouse.ballSpeed (-1);
				audioS.clip = PowerDown;
				audioS.Play();
			}else if (code == 10) {
				GameController.ControlStation.ShrinkBalls ();
				PowerUpDrops.PowerHouse.ballSize (1);
				audioS.clip = PowerDown;
				audioS.Play();
			}else if (code == 11) {
				GameController.ControlStation.ExtendBalls ();
				PowerUpDrops.PowerHouse.ballSize (-1);
			}else if (code == 12) {
				// FireNow is called before the balls split.
				paddleControl.FireNow ();
				GameController.ControlStation.SplitBalls ();
				PowerUpDrops.PowerHouse.ballRearrange (GameController.ControlStation.balls.Count);
			}else if (code == 13) {
				paddleControl.FireNow ();
				GameController.ControlStation.SplitEight ();
				PowerUpDrops.PowerHouse.ballRearrange (GameController.ControlStation.balls.Count);
			}else if (code == 14) {
				GameController.ControlStation.SetOff ();
				PowerUpDrops.PowerHouse.setoff (-1);
			}else if (code == 15) {
				GameController.ControlStation.MultiplyExp ();
				PowerUpDrops.PowerHouse.Mult (-1);
			}else if (code == 16) {
				GameController.ControlStation.ZapBricks();
				PowerUpDrops.PowerHouse.Zap (-1);
			}else if (code == 17) {
				fall = true;
				audioS.clip = PowerDown;
				audioS.Play();
			}else if (code == 18) {
				GameController.ControlStation.LifeDown (true);
				PowerUpDrops.PowerHouse.kill (-1);
				PowerUpDrops.PowerHouse.Extra (1);
			}else if (code == 19) {
				GameController.ControlStation.LifeUp();
				PowerUpDrops.PowerHouse.kill (1);
				PowerUpDrops.PowerHouse.Extra (-1);
			}else if (code == 20) {
				GameController.ControlStation.LevelCleared ();
				PowerUpDrops.PowerHouse.warp (-1);
			} else if (code == 21) {
				GameController.ControlStation.DeltaGems (1);
				GemCountRenamer.GemCount.ReCalibrate ();
				audioS.clip = Money;
				audioS.Play();
			} else if (code == 22) {
				GameController.ControlStation.DeltaGems (5);
				GemCountRenamer.GemCount.ReCalibrate ();
				audioS.clip = Money;
				audioS.Play();
			} else {
				// Codes without a handler still score and are destroyed below.
				Debug.Log ("Add this powerUp please");
			}
			// Every caught power-up adds 50 points.
			Score.instance.AddScore (50);
			Destroy (other.gameObject ,0.03f);
		}
	}
}
