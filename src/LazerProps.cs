/*
 * Holds one integer damage value, set per object in the Inspector.
 */
using UnityEngine;

public class LazerProps : MonoBehaviour {

	public int damage;

}
