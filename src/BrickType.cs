/*
 * Holds a byte type value set per object in the Inspector.
 */
using UnityEngine;

public class BrickType : MonoBehaviour {
	public byte type;
}
