using UnityEngine;

public class Spinner : MonoBehaviour {

	private float spin,time;
	// Use this for initialization
	void Start () {
		// Int overload, so degrees per second is 160 to 249; rerolled on each trigger contact.
		spin = Random.Range (160, 250);	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 phi = transform.eulerAngles;
		phi.z += spin * Time.deltaTime;

		transform.eulerAngles = phi;
	}

	private void OnTriggerEnter2D(Collider2D other){
		spin = Random.Range (160, 250);
	}
}
