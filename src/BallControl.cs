/*
 * Moves the ball and resolves its brick and wall contacts. Each Update sets the Rigidbody2D
 * velocity to the direction (vectorX, vectorY) scaled by speed, then clears the one-frame
 * istouched and isWalled guards. Bricks call SearchColliders, which gathers every overlapping
 * brick, chooses which ones take damage and flips the direction. TouchType counts touches toward
 * fireball mode, and FastenPack raises speed every seventh call.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallControl : MonoBehaviour {
	public float speed;
	public int damage;
	public int touchPoint;
	public bool istouched;
	public bool isWalled;
	public bool penet,fireBall;
	public Sprite fireSprite;

	/// <summary>
	/// Set through NewBall before Start runs, so a spawned ball keeps the direction, speed and
	/// flags given to it instead of the defaults.
	/// </summary>
	private bool newBall;
	private Vector2 movement;
	private Rigidbody2D rb2D;

	private int collisionCount,fireControl;
	private float oldSpeed;
	private float pauseSpeed;
	private float sizeHalf;
	public float vectorX,vectorY;
	private float contactX;

	// Use this for initialization
	void Start () {
		if (!newBall) {
			vectorX = 0;
			// A default ball starts straight down with a direction magnitude of 10.
			vectorY = -10;
			collisionCount = 0;

			//Save for speedBOOST
			oldSpeed = speed;
			penet = false;
			fireBall = false;
		}
		fireControl = 0;
		rb2D = GetComponent<Rigidbody2D> ();
		sizeHalf = transform.lossyScale.x/2;
		GameController.ControlStation.AddBall(this);
	}

	// Update is called once per frame
	void Update () {
		movement = new Vector2 (vectorX*speed, vectorY * speed);
		rb2D.velocity = movement;
		// Clearing the flags here means they block repeat handling only until the next frame.
		if (istouched) {
			istouched = false;
		}
		if (isWalled) {
			isWalled = false;
		}
	}

	public void NewBall(){
		newBall = true;
	}

	public float getOldSpeed(){
		return oldSpeed;
	}

	public void setOldSpeed(float speedToBe){
		oldSpeed = speedToBe;
	}

	/// <summary>
	/// A 1 adds a touch, a -1 resets the count, and any other value leaves it unchanged. Twenty 1s
	/// without a -1 between them turn the ball into a fireball and restart the count.
	/// </summary>
	public void TouchType(int type){
		if (type == 1) {
			fireControl++;
		} else if (type == -1) {
			fireControl = 0;
		}

		if (fireControl >= 20) {
			fireBall  = true;
			Switch2Fireball ();
			fireControl = 0;
		}
	}

	public void SetContact(float newX){
		contactX = newX;
	}

	public float GetContact(){
		return contactX;
	}

	/// <summary>
	/// Every seventh call, while speed is below 2.2, both oldSpeed and speed rise by 0.0625 (for
	/// example 1.0 to 1.0625). A paused ball (speed 0) gains only oldSpeed, so it is not restarted.
	/// </summary>
	public void FastenPack(){
		collisionCount++;
		if (collisionCount == 7) {
			collisionCount = 0;
			if (speed < 2.2f) {
				oldSpeed += 0.0625f;
				if (speed != 0){
					speed += 0.0625f;
				}

			}
		}
	}

	public void ChangeDirection(float x, float y){
		vectorX = x;
		vectorY = y;
	}

	/// <summary>
	/// For each axis, -1 flips that component and any other value keeps it; the float overload then
	/// stores the result.
	/// </summary>
	public void ChangeDirection(int x, int y){
		if (x == -1) {
			vectorX = -vectorX;
		}
		if (y == -1) {
			vectorY = -vectorY;
		}
		ChangeDirection(vectorX,vectorY);
	}

	/// <summary>
	/// The paused speed is saved so Continue can restore it.
	/// </summary>
	public void Stop(){
		pauseSpeed = speed;
		speed = 0;
	}

	public void Continue(){
		speed = pauseSpeed;
	}

	public Vector2 getVectors(){
		return new Vector2(vectorX,vectorY);
	}

	/// <summary>
	/// Returns the length of the direction vector, not the speed multiplier.
	/// </summary>
	public float getSpeed(){
		return Mathf.Sqrt (Mathf.Pow(vectorX,2) + Mathf.Pow(vectorY,2));
	}

	public void Switch2Fireball(){
		gameObject.GetComponentInChildren<SpriteRenderer> ().sprite = fireSprite;
	}

	/// <summary>
	/// A null second means a single brick. In fireball mode, Explosive bricks still take a normal
	/// Hit, while any other brick gets an explosion at its position instead of damage.
	/// </summary>
	void CollisionAction(Collideable first, Collideable second){
		
		if (second == null) {
			if (!fireBall) {
				first.Hit (damage);
			} else {
				if (first.gameObject.GetComponent<Explosive> () != null) {
					first.Hit (damage);
				} else {
					GameController.ControlStation.ExplosionAt (first.transform, true);
				}
			}
		} else {
			if (!fireBall) {
				first.Hit (damage);
				second.Hit (damage);
			} else {
				if (first.gameObject.GetComponent<Explosive> () != null) {
					first.Hit (damage);
				} else {
					GameController.ControlStation.ExplosionAt (first.transform, true);
				}
				if (second.gameObject.GetComponent<Explosive> () != null) {
					second.Hit (damage);
				} else {
					GameController.ControlStation.ExplosionAt (second.transform, true);
				}
			}
		}
	}

	/// <summary>
	/// Overlap is tested with a circle of the collider's radius at the ball's centre. The current
	/// velocity picks which brick is struck first. The return value is stored by the calling brick
	/// as its collisionType.
	/// </summary>
	public int SearchColliders(){
		Collider2D[] CollisionsFound = Physics2D.OverlapCircleAll (new Vector2 (transform.position.x, transform.position.y), gameObject.GetComponent<CircleCollider2D>().radius);
		List<Collideable> BrickCollider = new List<Collideable>();
		Vector2 vector = gameObject.GetComponent<Rigidbody2D> ().velocity;

		foreach (Collider2D item in CollisionsFound) {
			if (item.gameObject.tag == "Brick") {
				BrickCollider.Add (item.gameObject.GetComponent<Collideable>());
			} 
		}

		CollisionsFound = null;
		if (BrickCollider.Count == 0) {
			Debug.Log ("Not possible, brick calls with 0 collider");
			return 0;
		}
		// With one brick, the brick's own Deflection chooses the bounce.
		if (BrickCollider.Count == 1) {
			
			BrickCollider [0].Deflection (this.gameObject, vector);
			CollisionAction (BrickCollider [0],null);
			return 1;
		}
		if (BrickCollider.Count == 2) {
			Vector3 v1 = BrickCollider [0].transform.position, v2 = BrickCollider [1].transform.position;
			// Two bricks in one column form a side wall: the ball flips x and damages the brick it
			// meets first, the lower one when moving up. Two bricks in one row flip y instead.
			// Diagonal pairs flip both axes and damage both bricks.
			if (v1.x == v2.x && v1.y > v2.y) {
				if (vector.y > 0f) {
					CollisionAction (BrickCollider [1],null);
				} else {
					CollisionAction (BrickCollider [0],null);
				}
				ChangeDirection (-1, 1);
			} else if (v1.x == v2.x && v1.y < v2.y) {
				if (vector.y > 0f) {
					CollisionAction (BrickCollider [0],null);
				} else {
					CollisionAction (BrickCollider [1],null);
				}
				ChangeDirection (-1, 1);
			} else if (v1.y == v2.y && v1.x > v2.x) {
				if (vector.x > 0f) {
					CollisionAction (BrickCollider [1],null);
				} else {
					CollisionAction (BrickCollider [0],null);
				}
				ChangeDirection (1, -1);
			} else if (v1.y == v2.y && v1.x < v2.x) {
				if (vector.x > 0f) {
					CollisionAction (BrickCollider [0],null);
				} else {
					CollisionAction (BrickCollider [1],null);
				}
				ChangeDirection (1, -1);
			} else {
				ChangeDirection (-1, -1);
				CollisionAction (BrickCollider [1], BrickCollider [0]);
			}
			return 2;
		}
		if (BrickCollider.Count == 3) {
			Debug.Log ("3 pos problem?");
			Vector3 v1 = BrickCollider [0].transform.position;
			Vector3 v2 = BrickCollider [1].transform.position;
			Vector3 v3 = BrickCollider [2].transform.position;

			ChangeDirection (-1, -1);
			// With three bricks, the one sharing a coordinate with each of the other two is the
			// corner. The ball flips both axes, and only the two other bricks are damaged.
			if ((v2.x == v1.x && v2.y == v3.y) || (v2.y == v1.y && v2.x == v3.x)) {
				CollisionAction (BrickCollider[2], BrickCollider[0]);
			} else if ((v1.x == v2.x && v1.y == v3.y) || (v1.y == v2.y && v1.x == v3.x)) {
				CollisionAction (BrickCollider[1], BrickCollider[2]);
			}else
				CollisionAction (BrickCollider[1], BrickCollider [0]);
			return 3;
		}
		// With more than three bricks, nothing is damaged and the ball does not bounce.
		Debug.Log ("Collision brick count more than 3!!");
		return 4;
	}

	/// <summary>
	/// When the ball touches a Border together with the Paddle or an NBorder, both axes are
	/// reversed and 1 is returned; otherwise the result is 0.
	/// </summary>
	public int SearchWalled(){
		Collider2D[] CollisionsFound = Physics2D.OverlapCircleAll (new Vector2 (transform.position.x, transform.position.y), gameObject.GetComponent<CircleCollider2D>().radius);
		bool top = false, paddle = false,nBorder = false;
		Vector2 temp = gameObject.GetComponent<Rigidbody2D> ().velocity;
		foreach (Collider2D item in CollisionsFound) {
			if (item.gameObject.tag == "Border") {
				top = true;
			} else if (item.gameObject.tag == "NBorder") {
				nBorder = true;
			} else if (item.gameObject.tag == "Paddle"){
				paddle = true;
			}
		}
		if (top && paddle) {
			Debug.Log ("Slow down sparky");
			ChangeDirection (-1,-1);
			return 1;
		}
		if (top && nBorder) {
			Debug.Log ("Slow down sparky to the wall");
			ChangeDirection (-1,-1);
			return 1;
		}
		return 0;
	}
}
