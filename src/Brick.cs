/*
 * Brick that breaks on a single hit. Its collision routing matches the armor brick: a normal ball
 * goes through SearchColliders for the bounce and damage, a penetrating ball explodes the brick or
 * deals 3 damage, and a laser deals its own damage. Once hp reaches 0 or below, the position is
 * reported, a point is added and the object is destroyed.
 */
using UnityEngine;

public class Brick : Collideable{

	private int hp = 1;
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
			// A penetrating ball never calls SearchColliders, so it passes through without
			// bouncing.
			if (!control.penet) {
				if (!control.istouched) {
					DJ.MasterSound.PlaySound (1);
					collisionType = control.SearchColliders ();
					control.istouched = true;
					control.TouchType(-1);
				} else {
					// Triggers that arrive after another brick resolved the contact in the same
					// frame are ignored.
					Debug.Log ("Touched thus can't access it");
					return;
				}
			} else {
				if (control.fireBall) {
					GameController.ControlStation.ExplosionAt (this.gameObject.transform,true);
				} else {
					DJ.MasterSound.PlaySound (1);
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
		if (hp <= 0) {
			GameController.ControlStation.DestroyedAt (this.gameObject.transform);
			GameController.ControlStation.AddPoint ();
			Destroy (this.gameObject);

		}
	}

}
