using UnityEngine;
using static GameController;

/// <summary>
/// Brick that takes two hits. At 1 hp it moves to the Table sorting layer, and Zap puts it straight
/// into that one-hit state.
/// </summary>
public class Ghost : Collideable {

	// brick needs 2 hits to be destroyed
	private int hp = 2;

	/// <summary>
	/// base.Start() sets the collider size and edges.
	/// </summary>
	void Start()
	{
		// calls the base method to define the collider's size
		base.Start ();
	}

	// hit action
	private void OnTriggerEnter2D(Collider2D other)
	{
		// damage radius
		int damage = 0;
		
		// gets the tag of the member component "other"
		string tag = other.gameObject.tag;
		
		//define the contact point coordinates
		//ball reference
		contactX = other.transform.position.x;
		contactY = other.transform.position.y;
		
		
		
		// check if a ball hit the brick
		if(tag == "Ball")
		{
			// gets the ball GameObject
			GameObject ballobj = other.gameObject;
			
			// then, gets the script associated with it
			BallControl ball = ballobj.GetComponent<BallControl>();
			
			// check if the ball is not penetrating
			if(!ball.penet)
			{
				// check if this member of the block was not previously touched
				if(!ball.istouched)
				{
					//collider sound
					DJ.MasterSound.PlaySound(1);
					// check how many colliders were touched
					collisionType = ball.SearchColliders();
					
					// sets this one as touched
					ball.istouched = true;
					
					// changes the direction of the ball
					ball.TouchType(-1);
				}
				
				// if it was already touched, then it is maybe a corner collision
				else
				{
					// do nothing because this member of the block was already touched
					return;
				}
			}
			
			// it is a penetrating ball
			else
			{
				// check if it is a fireball
				if(ball.fireBall)
				{
					// call the explosion in the center of the brick
					ControlStation.ExplosionAt(gameObject.transform, true);
					
				}
				
				// the ball penetrates and hits the brick
				else
				{
					//collider sound
					DJ.MasterSound.PlaySound(1);
					// removes all hp (it is always destroyed), it is weak
					Hit (3);
				}
			}
		}
		
		// check if a lazer hit the brick
		else if(tag == "Lazer")
		{
			// gets the lazer damage
			damage = other.gameObject.GetComponent<LazerProps>().damage;
			
			// destroy the lazer and hit the brick with its damage
			GameObject.Destroy(other.gameObject);
			
			// call the brick's hit method
			this.Hit(damage);
		}
		
		// something else
		else
		{
			// debug
			Debug.Log("What just hit me?? " + other.tag + " , Im " + tag);
		}
	}


	// hit to brick method
	public override void Hit(int damage)
	{
		// remove the damage from the hp
		hp -= damage;

		// check if there is 1 left
		if (hp == 1)
		{
			// changes sprite layer
			gameObject.GetComponentInChildren<SpriteRenderer> ().sortingLayerName = "Table";
		}

		// check if there is any hp to removed
		else if (hp <= 0)
		{
			// check if it was zapped
			if(zapped) {
				// Any damage that takes hp to 0 or below lands here, not only a single last hit: 2
				// minus 3 gives -1. Only zapped ghosts report DestroyedAt, but all of them give
				// points.
				ControlStation.DestroyedAt (gameObject.transform);
			}

			// add points to the player
			ControlStation.AddPoint ();
			Destroy (gameObject);
		}
	}

	// zap brick method
	public override int Zap ()
	{
		// changes the property
		hp = 1;
		// Forces hp to 1 whatever it was, so the next hit of any damage destroys the brick.
		zapped = true;
		
		// changes to a new sprite (needs 1 more hit to be destroyed)
		gameObject.GetComponentInChildren<SpriteRenderer> ().sortingLayerName = "Table";

		// returns
		return 1;
	}

	// destroy brick method
	public void DestroyBrick()
	{
		// Declared without override, so it hides Collideable.DestroyBrick. A call through a
		// Collideable reference runs the base version instead.
		if(zapped) {
			ControlStation.DestroyedAt (gameObject.transform);
		}
		// add points to the player
		ControlStation.AddPoint ();
		Destroy (gameObject);
	}
}
