/*
 * Holds the code PaddleCollider reads on catch; codes 1 to 22 have handlers there.
 */
using UnityEngine;

public class PowerType : MonoBehaviour {

	public int PowerCode;
}
