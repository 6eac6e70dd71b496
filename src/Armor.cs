/*
 * Brick that takes three hits and shows its remaining strength through its sprite. A normal ball
 * hands the whole contact to BallControl.SearchColliders, which bounces the ball and calls Hit on
 * the struck bricks. A penetrating ball does not bounce: it either explodes the brick (fireball)
 * or deals 3 damage. Lasers deal their own damage and are destroyed.
 */
using UnityEngine;

public class Armor : Collideable {

	public Sprite Armor1; //1 hit
	public Sprite Grey; //needs 1 hit
	private int hp = 3;
	// Use this for initialization
	void Start () {
		base.Start();
	}

	private void OnTriggerEnter2D(Collider2D other){
		int damage = 0;
		string tag = other.gameObject.tag;
		contactX = other.transform.position.x;
		contactY = other.transform.position.y;
		if (tag == "Ball") {
			GameObject ball = other.gameObject;
			BallControl control = ball.GetComponent<BallControl>();
			// The istouched flag lets only the first brick trigger between two ball Updates
			// resolve the bounce; later triggers return at once.
			if (!control.penet) {
				if (!control.istouched) {
					DJ.MasterSound.PlaySound (2);
					collisionType = control.SearchColliders ();
					control.istouched = true;
					control.TouchType(-1);
				} else {
					return;
				}
			} else {
				if (control.fireBall) {
					GameController.ControlStation.ExplosionAt (this.gameObject.transform,true);
				} else {
					DJ.MasterSound.PlaySound (2);
					// Damage 3 destroys even a full-strength armor brick (3 → 0).
					Hit (3);
				}
			}
		} else if (tag == "Lazer") {
			damage = other.gameObject.GetComponent<LazerProps> ().damage;
			Destroy (other.gameObject);
			Hit (damage);
		} else {
			Debug.Log ("What just hit me?? " + other.tag + " , Im " + tag);
		}
	}

	public override void Hit(int damage){
		hp -= damage;
		// From 3 hp, one point of damage gives hp 2 and the Armor1 sprite, and a second gives hp 1
		// and Grey.
		if (hp == 2) {
			gameObject.GetComponentInChildren<SpriteRenderer> ().sprite = Armor1;
		} else if (hp == 1) {
			gameObject.GetComponentInChildren<SpriteRenderer> ().sprite = Grey;
		}

		else if (hp <= 0) {
			GameController.ControlStation.DestroyedAt (this.gameObject.transform);
			GameController.ControlStation.AddPoint ();
			Destroy (this.gameObject);
		}
	}

	/// <summary>
	/// Weakens the brick to one remaining hit and reports 0.
	/// </summary>
	public override int Zap(){
		hp = 1;
		gameObject.GetComponentInChildren<SpriteRenderer> ().sprite = Grey;
		return 0;
	}
}
