using UnityEngine;
using static GameController;

// class controls all the walls in the scene. They are native (white) and colored (sprays)
public class Wall : Collideable 
{
	// method for subspecies control
	protected void Start()
	{
		// call the base start method
		base.Start ();
	}

	// when a ball collides with the wall
	protected void OnTriggerEnter2D(Collider2D other){
		
		// gets the tag of the member component "other" (what hit the wall)
		string tag = other.gameObject.tag;

		//define the contact point coordinates
		//ball reference
		contactX = other.transform.position.x;
		// A ball is handled only on its first touch, while isWalled is false, and it is deflected
		// only when SearchWalled returns 0. A wall at exactly x = 0 flips y and any other wall
		// flips x, so a wall's horizontal position decides how it bounces.
		contactY = other.transform.position.y;

		// check if a ball hit the brick
		if (tag == "Ball") {
			// gets the ball GameObject
			GameObject ballobj = other.gameObject;
			
			// then, gets the script associated with it
			BallControl ball = ballobj.GetComponent<BallControl> ();

			// get the ball's velocity
			Vector2 ballSpeed = other.GetComponent<Rigidbody2D>().velocity;
			
			// check if this is the first collision
			if (!ball.isWalled) {

				// sets the collision property to true
				ball.isWalled = true;

				// check if it is a side collision or not
				int sidecollision = ball.SearchWalled();

				// check if it is not a side collision
				if(sidecollision == 0)
				{
					// deflect the ball in one of the side collisions (if any)
					WallDeflection(ball, ballSpeed);

				}
				// it is a side collision, nothing else to be done

			}
			// if it is already walled, do nothing
			else
			{
				// do nothing because it is already walled in a previous touch
			}
		} // no need to check for collisions anywhere else

		// if a lazer hit the wall
		else if(tag == "Lazer")
		{
			// destroy the lazer
			Debug.Log("Lazer hit me " + gameObject.name);
			// Walls absorb lazers and take no damage.
			GameObject.Destroy(other.gameObject);
		}

		// something else
		else
		{	
			// debug
			Debug.Log("What just hit me?? " + other.tag + " , Im " + tag);
		}
	}


	// hit method
	public override void Hit (int damage)
	{
	}


	// Wall deflection method
	private void WallDeflection(BallControl ball, Vector2 velocity)
	{
		// checks if it is a right or a left wall
		if (transform.position.x != 0.0f) {

			// left/right wall dependence
			ball.ChangeDirection(-1,1);
		}
		
		// if it is the centered wall
		else
		{
			// inverts the y velocity
			ball.ChangeDirection(1,-1);
		}
	}
}
