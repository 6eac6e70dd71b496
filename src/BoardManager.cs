/*
 * Builds a level from an 18×18 byte seed supplied by SeedGenerator. Each nonzero byte picks a
 * brick prefab, which is placed in a grid under a per-level parent object and registered with
 * GameController by (row j, column i). The paddle and a ball are then spawned. ClearBoard removes
 * the level together with the paddle, balls, power-ups and lasers.
 */
using UnityEngine;

public class BoardManager : MonoBehaviour {

	[System.Serializable]
	public class PreFabs{
		public GameObject[] bricks;
		public GameObject paddle;
		public GameObject ball;
	}
	public PreFabs preFabs;
	public static BoardManager BoardSetup;
	byte[,] seed;
	private GameObject newLevel;
	private GameObject paddle;

	// Use this for initialization
	void Start () {
		BoardSetup = this;
	}

	public Vector3 GetPaddlePos(){
		return paddle.transform.position;
	}

	/// <summary>
	/// On a respawn, the old paddle, balls and loose objects are removed first.
	/// </summary>
	public void ElementSpawn(){
		if (paddle != null) {
			ResetElements ();
		}
		paddle = Instantiate (preFabs.paddle);
		Instantiate (preFabs.ball);
	}

	public void ResetElements(){
		Destroy (paddle.gameObject);
		GameController.ControlStation.ClearBalls ();
		GameObject[] Items = GameObject.FindGameObjectsWithTag ("PowerUp");
		foreach (GameObject item in Items) {
			Destroy (item);
		}
		Items = GameObject.FindGameObjectsWithTag ("Lazer");
		foreach (GameObject item in Items) {
			Destroy (item);
		}
	}

	public void ClearBoard(){
		ResetElements ();
		Destroy (newLevel);
	}

	public void SetupLevel(int level){
		seed = gameObject.GetComponent<SeedGenerator> ().GetSeed (level);
		newLevel = new GameObject ();
		newLevel.name = "Level " + level;
		for (int i = 0; i < 18; i++) {			
			for (int j = 0; j < 18; j++) {
				byte placeNumber = seed [i, j];
				if (placeNumber != 0) {
					// Columns are 2.5 units apart and rows 1 unit apart: i=1, j=1 gives local
					// (-23, 15.5), which becomes (-18.5, 14.5) once the parent is shifted.
					Vector3 SpawnVector = new Vector3 ((-25.5f + (i * 2.5f)), 16.5f + (j * -1), 0);
					GameObject temp = Instantiate (preFabs.bricks [placeNumber], SpawnVector, Quaternion.identity, newLevel.transform);
					GameController.ControlStation.AddBrick (temp.GetComponent<Collideable>(),j,i);
				}
			}
		}

		// The parent is moved after the bricks are placed, so every child moves by (4.5, -1).
		newLevel.transform.position = new Vector3 (4.5f, -1, 0);
		ElementSpawn ();
	}

	/// <summary>
	/// Drops a transform by one unit, which is one row spacing.
	/// </summary>
	public void ShiftDown(Transform Location){
		Vector3 pos = Location.position;
		pos.y--;
		Location.position = pos;
	}

	/// <summary>
	/// Takes the row and then the column, the same order as AddBrick(j, i).
	/// </summary>
	public Explosive CreatExp(int row, int column){
		float shiftX = 4.5f, shiftY = -1;
		// Instantiate with a position sets world coordinates, so the same shift is added here to
		// line the bomb (prefab 21) up with a seeded brick at that row and column.
		GameObject BombHolder = Instantiate (preFabs.bricks [21], new Vector3 (-25.5f + (column * 2.5f) + shiftX, 16.5f + (row * -1) + shiftY, 0), Quaternion.identity, newLevel.transform);
		Debug.Log ("Bomb Created");
		return BombHolder.GetComponent<Explosive> ();
	}
}
