/*
 * In the editor only, snaps the local position to the nearest multiple of gridSideLength on every
 * axis each frame. Example: a side of 0.5 turns x 1.3 into 1.5. A side of 0 leaves positions
 * unchanged.
 */
using UnityEngine;

[ ExecuteInEditMode ]
public class ZST_SnapToGrid : MonoBehaviour
{	
	public float gridSideLength = 1.0f;
	
	void Update()
	{
		if (Application.isPlaying)
			return;
		this.transform.localPosition = this.GetGridPosition();
	}
	
	public Vector3 GetGridPosition()
	{
		return GetSnappedPosition(this.transform.localPosition);	
	}
	
	public Vector3 GetSnappedPosition(Vector3 position)
	{
		if (gridSideLength == 0)
			return position;
		Vector3 newPosition = new Vector3(
			gridSideLength * Mathf.Round(position.x / gridSideLength),
			gridSideLength * Mathf.Round(position.y / gridSideLength),
			gridSideLength * Mathf.Round(position.z / gridSideLength)
			);
		return newPosition;
	}	
}
