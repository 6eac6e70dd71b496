using UnityEngine;
using static GameController;

/// <summary>
/// One-hit brick that explodes. Hit always calls Boom whatever the damage. DestroyBrick only lights
/// a fuse, so a chain of explosives goes off with a short delay at each step.
/// </summary>
public class Explosive : Collideable 
{
	// simple brick with only 1 hp
	private int hp = 1;

	// time for explosion
	private bool fuse;
	/// <summary>
	/// Seconds since the fuse was lit. It does not advance while ControlStation.FusePause is set.
	/// </summary>
	private float time;
	
	/// <summary>
	/// Hides Collideable.Start, so base.Start() is needed for the collider size and edges.
	/// </summary>
	private void Start()
	{
		// calls the base method to define the collider's size
		base.Start ();

		// time
		fuse = false;
		time = 0;
	}


	private void Update()
	{
		// checks if the explosion has started
		if (fuse && !ControlStation.FusePause) {

			// adds to the timer
			time += Time.deltaTime;
			
			// check if it is time for the explosion (0.125 sec)
			if(time > 0.125f)
			{
				// Cleared before Boom so the brick cannot explode twice, because Destroy only
				// takes effect at the end of the frame.
				fuse = false;
				Boom ();
			}	
		}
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

				  // The damage value does not matter here; Hit always explodes the brick.
				  Hit(3);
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
		
		// explodes
		Boom ();
	}


	// brick destructionmethod
	public override void DestroyBrick ()
	{
		// start the exposion fuse
		fuse = true;

		// destroy the collider
		Destroy (gameObject.GetComponent<BoxCollider2D>());

	}


	// explosion method
	private void Boom()
	{
		// create a destroy prefab and destroy this brick
		DJ.MasterSound.PlaySound(4);
		ControlStation.ExplosionAt(gameObject.transform, false);

		// add points to the player
		ControlStation.AddPoint();
		Destroy (gameObject);
	}
}
