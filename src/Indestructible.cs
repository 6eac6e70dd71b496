using UnityEngine;
using static GameController;

/// <summary>
/// Ignores all damage until destroyable is set, either by Zap or by a penetrating non-fire ball.
/// After that, any hit of any damage destroys it.
/// </summary>
public class Indestructible : Collideable {

	// zapped sprite ref
	public Sprite yellow;

	private bool destroyable;

	private void Start()
	{
		// calls the base method to define the collider's size
		base.Start ();
		
		// default property
		destroyable = false;
	}
	
	
	// hit action
	private void OnTriggerEnter2D(Collider2D other)
	{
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
					DJ.MasterSound.PlaySound(3);
					// check how many colliders were touched
					collisionType = ball.SearchColliders();
					
					// sets this one as touched
					ball.istouched = true;
					
					// changes the direction of the ball
					// in this brick it is a special touch. The ball will go slow and lose its power
					ball.TouchType(1);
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
				
				// the ball penetrates and destroys the brick
				else
				{
					//collider sound
					DJ.MasterSound.PlaySound(1);
					// makes it destroyable and hits it (it is always destroyed)
					destroyable = true;
					// destroyable must be set first, or Hit does nothing.
					Hit (3);
				}
			}
		}
		
		// check if a lazer hit the brick
		else if(tag == "Lazer")
		{
			// gets the lazer damage
			int damage = other.gameObject.GetComponent<LazerProps>().damage;
			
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

	/// <summary>
	/// damage is not used; only the destroyable flag decides the outcome.
	/// </summary>
	public override void Hit(int damage)
	{
		// if it is destroyable, destroys
		if(destroyable) {
			// destroy brick
			if(zapped) {
				ControlStation.DestroyedAt (gameObject.transform);
			}
			// add points to the player
			ControlStation.AddPoint ();
			Destroy (gameObject);
		}
	}


	public override int Zap ()
	{
		// changes to a new sprite
		gameObject.GetComponentInChildren<SpriteRenderer> ().sprite = yellow;
		// From here on, a lazer or a normal hit also destroys the brick.
		destroyable = true;
		zapped = true;

		// returns
		return 1;
	}


	/// <summary>
	/// Hides Collideable.DestroyBrick rather than overriding it. Calls through a Collideable
	/// reference run the base version.
	/// </summary>
	public void DestroyBrick()
	{
		if(zapped) {
						ControlStation.DestroyedAt (gameObject.transform);
				}
		// add points to the player
		ControlStation.AddPoint ();
		Destroy (gameObject);
	}
}
