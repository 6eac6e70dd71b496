using UnityEngine;
using static GameController;

/// <summary>
/// Kill zone. Each ball is reported to ControlStation before it is destroyed, and power-ups reset
/// the pop counter and vanish after 0.02 seconds.
/// </summary>
public class DeathByTouch : MonoBehaviour 
{
	// on trigger enter method
	private void OnTriggerEnter2D(Collider2D other)
	{
		// gets the tag of the colliding GameObject
		string tag = other.gameObject.tag;

		// check if it is a ball
		if(tag == "Ball")
		{
			// destroy the ball
			ControlStation.DestroyBall(other.gameObject.GetComponent<BallControl>());

			// and destroy it
			GameObject.Destroy(other.gameObject);
		}

		// check if it is a power up
		else if(tag == "PowerUp")
		{
			// destroy it and reset the pop counter
			ControlStation.SplitPop();

			// and destroy it
			GameObject.Destroy(other.gameObject, .02f);
		}
		// it should only be a power up or a ball
		else
		{
			// debug
			Debug.Log("What just hit me?? " + other.tag + " , Im " + tag);
		}

	}
}
