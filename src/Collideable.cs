using UnityEngine;
using static GameController;

/// <summary>
/// Base for every object that reacts to triggers here: bricks, walls and, by tag, the paddle and
/// ball. Edges are cached in Start, so subclasses with their own Start must call base.Start().
/// </summary>
public abstract class Collideable : MonoBehaviour {

	//////////////// Variables ////////////////

	// physical and edge properties
	protected BoxCollider2D box;
	/// <summary>
	/// World-space collider edges, computed once in Start from the position at that moment.
	/// Deflection compares against these cached values, not the live collider.
	/// </summary>
	protected float lowerEdge;
	protected float upperEdge;
	protected float leftEdge;
	protected float rightEdge;
	/// <summary>
	/// Taken from the other object's center, not from the exact touch point.
	/// </summary>
	protected float contactX;
	protected float contactY;
	// power up properties
	public bool zapped;
	// type of brick hit corner
	protected int collisionType;

	// methods to be overriden in each class
	public abstract void Hit(int damage);


	//////////////// Methods ////////////////

	// defines the size of the collider in each block
	protected void Start () {
		// gets components to gather the right sizes for each block
		SpriteRenderer spr = GetComponentInChildren<SpriteRenderer> ();
		BoxCollider2D tempC = GetComponent<BoxCollider2D> ();
		
		// if it is a brick or a paddle, defines the collider size
		if (this.tag ==  "Brick" || this.tag == "Paddle" ) {
			// Shrinks the collider against the sprite by a fixed factor per axis. A sprite 1.0 by
			// 0.5 gives a collider about 0.971 by 0.441, in local units before scaling.
			tempC.size = new Vector2(spr.sprite.bounds.size.x*(102.0f / 105.0f), spr.sprite.bounds.size.y*(15.0f / 17.0f));
		} else if (this.tag == "Ball") // if it is a ball defines the collider radius
		{
			// gets the circle collider
			CircleCollider2D col = GetComponent<CircleCollider2D> ();

			// the radius equals half of the sprite size
			col.radius = spr.sprite.bounds.size.x/2.0f;
		}

		// define the collider corner's position, from the box or, on a ball, the circle
		Bounds bounds = GetComponent<Collider2D> ().bounds;
		lowerEdge = transform.position.y - bounds.size.y/2.0f;
		// bounds is in world space, so scale is included. A center y of 2.0 and a height of 0.4
		// give lower 1.8 and upper 2.2.
		upperEdge = transform.position.y + bounds.size.y/2.0f;
		leftEdge = transform.position.x - bounds.size.x/2.0f;
		rightEdge = transform.position.x + bounds.size.x/2.0f;

		// sets the zapped property
		zapped = false;
	}


	// destroy brick method
	public virtual void DestroyBrick()
	{
		// check if it is a power-up brick and destroy it
		int type = gameObject.GetComponent<BrickType> ().type;
		// Types 15, 19 and 20 report DestroyedAt only when zapped, and every other type always
		// reports it. Points are awarded on both paths.
		if(type == 15 || type == 19 || type == 20) {
			// check if it was zapped
			if(zapped) {
				ControlStation.DestroyedAt (gameObject.transform);
			}

			// add points to the player
			ControlStation.AddPoint ();
			Destroy (gameObject);
		}
		else {
			// create a destroy prefab and destroy this brick

			ControlStation.DestroyedAt (gameObject.transform);

			// add points to the player
			ControlStation.AddPoint ();
			Destroy (gameObject);
		}
	}


	// zap (power up) method
	public virtual int Zap()
	{
		// Default for objects that cannot be zapped; the zappable bricks shown return 1.
		return 0;
	}


	// on trigger method
	protected void OnTriggerEnter2D(Collider2D other){
		
		// gets the tag of the member component "other"
		string tag = other.gameObject.tag;


		// find the contact point (coordinates)
		contactX = other.transform.position.x;
		contactY = other.transform.position.y;


		
		// check if a ball hit the brick
		if (tag == "Ball") {
			// gets the ball GameObject
			GameObject ballobj = other.gameObject;
			
			// then, gets the script associated with it
			BallControl ball = ballobj.GetComponent<BallControl> ();
			
			// check if this member of the block was not previously touched
			if (!ball.istouched) {
				// check how many colliders were touched
				ball.SearchColliders ();
				
				// sets this one as touched
				ball.istouched = true;
			}
			
			// if it was already touched, then it is maybe a corner collision
			else {
				// do nothing because this member of the block was already touched
				return;
			}
		}

		// check if a lazer hit the brick
		else if (tag == "Lazer") {
			// destroy the lazer
			Destroy (other.gameObject);
		}

		else {
			// debug
			print ("What just hit me?? " + other.tag + " , Im " + tag);
		}

	}


	
	// method to calculate the deflection
	public void Deflection(GameObject ball, Vector2 velocity)
	{
		// Implements the method to change the direction (bounce)
		// or not of the ball depending on the collision point

		// ball reference
		BallControl bSript = ball.GetComponent<BallControl>();

		// get the ball's position
		Vector3 ballposition = ball.transform.position;
		
		// define the contact point coordinates
		contactX = ballposition.x;
		// The ball's center replaces any contact point set by a trigger. The sign of the velocity
		// picks the face the ball approaches: moving left tests rightEdge, moving right tests
		// leftEdge, moving down tests upperEdge and moving up tests lowerEdge. (1,-1) flips y and
		// (-1,1) flips x. On a tie in the distance checks, the first branch wins. Where a velocity
		// component is zero, the arguments come from the velocity itself: (-2, 0) gives (1.5,
		// 0.5), and (0, 3) gives (0, -3).
		contactY = ballposition.y;
		

		// moving left
		if(velocity.x < 0)
		{
			// and moving down
			if(velocity.y < 0)
			{
				// point is at the lower corner (upper right corner's brick member)
				if(contactX >= rightEdge && contactY >= upperEdge)
				{
					// if it is closer to the right side
					if(Mathf.Abs(contactX-rightEdge) <= Mathf.Abs(contactY-upperEdge))
					{
						// no x change
						// inverst y velocity
						bSript.ChangeDirection(1,-1);
					}
					
					// if it is closer to the top side
					else
					{
						// else, it is closer to the upper side
						// inverst x velocity
						bSript.ChangeDirection(-1,1);
					}
				}
				
				// point is in the right side
				else if(contactX <= rightEdge && contactY >= upperEdge)
				{
					// no x change
					// inverst y velocity
					bSript.ChangeDirection(1,-1);
				}

				// point is in the top side
				else if(contactX >= rightEdge && contactY <= upperEdge)
				{
					// inverst x velocity
					bSript.ChangeDirection(-1,1);
				}
				
				// else, it is closer to the [right, upper] corner's brick member
				else
				{
					// if it is closer to the right side
					if(Mathf.Abs(contactX-rightEdge) <= Mathf.Abs(contactY-upperEdge))
					{
						// inverts the x value
						bSript.ChangeDirection(-1,1);
					}
					
					// if it is closer to the upper side
					else
					{
						// just inverts the y velocity
						bSript.ChangeDirection(1,-1);
					}
				}
			}
			
			// or moving up
			else if (velocity.y > 0)
			{
				// point is at the lower corner (upper right corner's brick member)
				if(contactX >= rightEdge && contactY <= lowerEdge)
				{
					// if it is closer to the right side
					if(Mathf.Abs(contactX-rightEdge) <= Mathf.Abs(contactY-lowerEdge))
					{
						// no x change
						// inverst y velocity
						bSript.ChangeDirection(1,-1);
					}
					
					// if it is closer to the top side
					else
					{
						// else, it is closer to the upper side
						// inverst x velocity
						bSript.ChangeDirection(-1,1);
					}
				}
				
				// point is in the right side
				else if(contactX <= rightEdge && contactY <= lowerEdge)
				{
					// no x change
					// inverst y velocity
					bSript.ChangeDirection(1,-1);
				}
				
				// point is in the top side
				else if(contactX >= rightEdge && contactY >= lowerEdge)
				{
					// inverst x velocity
					bSript.ChangeDirection(-1,1);
				}
				
				// else, it is closer to the [right, upper] corner's brick member
				else 
				{
					// if it is closer to the right side
					if(Mathf.Abs(contactX-rightEdge) <= Mathf.Abs(contactY-lowerEdge))
					{
						// inverts the x value
						bSript.ChangeDirection(-1,1);
					}
					
					// if it is closer to the upper side
					else
					{
						// just inverts the y velocity
						bSript.ChangeDirection(1,-1);
					}
				}
			}

			// or moving straight
			else
			{
				// inverts the velocity (darte)
				bSript.ChangeDirection(-velocity.x-0.5f,velocity.y+0.5f);
			}
		}
		
		// moving right
		else if(velocity.x > 0)
		{
			// and moving down
			if(velocity.y < 0)
			{
				// point is at the lower corner
				if(contactX <= leftEdge && contactY >= upperEdge)
				{
					// if it is closer to the right side
					if(Mathf.Abs(contactX-leftEdge) <= Mathf.Abs(contactY-upperEdge))
					{
						// no x change
						// inverst y velocity
						bSript.ChangeDirection(1,-1);
					}
					
					// if it is closer to the top side
					else
					{
						// else, it is closer to the upper side
						// inverst x velocity
						bSript.ChangeDirection(-1,1);
					}
				}
				
				// point is in the right side
				else if(contactX <= leftEdge && contactY <= upperEdge)
				{
					// inverst x velocity
					bSript.ChangeDirection(-1,1);
				}
				
				// point is in the top side
				else if(contactX >= leftEdge && contactY >= upperEdge)
				{
					// inverst y velocity
					bSript.ChangeDirection(1,-1);
				}
				
				// else, it is closer to the [right, upper] corner's brick member
				else 
				{
					// if it is closer to the right side
					if(Mathf.Abs(contactX-leftEdge) <= Mathf.Abs(contactY-upperEdge))
					{
						// inverts the x value
						bSript.ChangeDirection(-1,1);
					}
					
					// if it is closer to the upper side
					else
					{
						// just inverts the y velocity
						bSript.ChangeDirection(1,-1);
					}
				}
			}
			
			// or moving up
			else if (velocity.y > 0)
			{
				// point is at the lower corner
				if(contactX <= leftEdge && contactY <= lowerEdge)
				{
					// if it is closer to the right side
					if(Mathf.Abs(contactX-leftEdge) <= Mathf.Abs(contactY-lowerEdge))
					{
						// no x change
						// inverst y velocity
						bSript.ChangeDirection(1,-1);
					}
					
					// if it is closer to the top side
					else
					{
						// else, it is closer to the upper side
						// inverst x velocity
						bSript.ChangeDirection(-1,1);
					}
				}
				
				// point is in the right side
				else if(contactX <= leftEdge && contactY >= lowerEdge)
				{
					// inverst x velocity
					bSript.ChangeDirection(-1,1);
				}
				
				// point is in the top side
				else if(contactX >= leftEdge && contactY <= lowerEdge)
				{
					// inverst y velocity
					bSript.ChangeDirection(1,-1);
				}
				
				// else, it is closer to the [right, upper] corner's brick member
				else 
				{
					// if it is closer to the right side
					if(Mathf.Abs(contactX-leftEdge) <= Mathf.Abs(contactY-lowerEdge))
					{
						// inverts the x value
						bSript.ChangeDirection(-1,1);
					}
					
					// if it is closer to the upper side
					else
					{
						// just inverts the y velocity
						bSript.ChangeDirection(1,-1);
					}
				}
			}

			// or moving straight
			else
			{
				// inverts the velocity (darte)
				bSript.ChangeDirection(-velocity.x-0.5f,velocity.y+0.5f);
			}
		}
		
		// moving straight up
		else
		{
			// no x change
			// inverst y velocity
			bSript.ChangeDirection(velocity.x,-velocity.y);
			
		}
	}

}
