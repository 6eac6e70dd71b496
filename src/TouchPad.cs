/*
 * Turns one tracked pointer's drag into movement deltas. The first press claims the pointer and
 * later presses are ignored until it lifts. Each drag stores the move since the last drag and
 * moves the origin along, and lifting the pointer clears the move. Any press while endAnim is set,
 * which Score.GameEnded sets, moves the score display back.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPad : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {
	public static TouchPad Control;
	public Score ScoreTextScript;
	public float smoothing;
	[HideInInspector]
	public bool endAnim;
	private Vector2 origin;
	private Vector2 direction;
	private Vector2 smoothDirection;
	private bool touched;
	private int pointerID;
	
	void Start () {
		Control = this;
		this.direction = Vector2.zero;
		this.touched = false;
	}
	
	public void OnPointerDown (PointerEventData data) {
		if (!this.touched) {
			this.touched = true;
			this.pointerID = data.pointerId;
			this.origin = data.position;
		}

		if (this.endAnim) {
			this.ScoreTextScript.ResetPos();
		}
	}
	
	public void OnDrag (PointerEventData data) {
		if (data.pointerId == this.pointerID) {
			Vector2 currentPosition = data.position;
			// Example: origin (100, 200) dragged to (110, 195) stores (10, -5), and (110, 195)
			// becomes the new origin.
			Vector2 directionRaw = currentPosition - this.origin;
			this.origin = currentPosition;
			
			this.direction = directionRaw;
		}
	}
	
	public void OnPointerUp (PointerEventData data) {
		if (data.pointerId == this.pointerID) {
			this.direction = Vector3.zero;
			this.touched = false;
		}
	}

	/// <summary>
	/// A step is read once, so a finger held still after a drag moves nothing.
	/// </summary>
	public Vector2 GetDirection () {
		this.smoothDirection = this.direction;
		this.direction = Vector2.zero;
		return this.smoothDirection;
	}
}
