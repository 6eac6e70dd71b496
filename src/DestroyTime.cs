using UnityEngine;

// class to control the sprite explosion prefabs. It only destroys the object
public class DestroyTime : MonoBehaviour 
{
	/// <summary>
	/// Scaled seconds since Start; the object is removed once this passes 3.
	/// </summary>
	private float time;
	
	// initial method
	private void Start () 
	{
		time = 0;
	}
	
	// update method
	private void Update () 
	{
		// update time
		time += Time.deltaTime;
		
		// destroy at 3 sec
		if (time > 3)
			Destroy (this.gameObject);
	}
}
