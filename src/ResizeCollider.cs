/*
 * Fits the object's 2D collider to its child sprite's bounds, and the tag decides the shape.
 * Paddle gets a box scaled by 102/105 in width and 15/17 in height, Ball and PowerUp get a circle
 * of half the sprite's width, and Lazer gets a box of two thirds by three quarters. Other tags are
 * left alone. Start caches the renderer and fits once, and Redo refits after a sprite change, so
 * Redo needs Start to have run first.
 */
using UnityEngine;

public class ResizeCollider : MonoBehaviour {
	private SpriteRenderer spriteRend;
	
	void Start () {
		this.spriteRend = this.GetComponentInChildren<SpriteRenderer>();
		if (this.tag == "Paddle") {
			BoxCollider2D collider = this.GetComponent<BoxCollider2D>();
			// Example: a sprite 1.05 wide and 0.17 tall gives a box 1.02 by 0.15.
			collider.size = new Vector2(this.spriteRend.sprite.bounds.size.x * (102.0f / 105.0f), this.spriteRend.sprite.bounds.size.y * (15.0f / 17.0f));
		} else if (this.tag == "Ball" || this.tag == "PowerUp") {
			CircleCollider2D collider = this.GetComponent<CircleCollider2D>();
			collider.radius = this.spriteRend.sprite.bounds.size.x/2;
		} else if (this.tag == "Lazer") {
			BoxCollider2D collider = this.GetComponent<BoxCollider2D>();
			collider.size = new Vector2(this.spriteRend.sprite.bounds.size.x * 2.0f/3.0f, this.spriteRend.sprite.bounds.size.y * 3.0f/4.0f);
		}
	}

	public void Redo () {
		if (this.tag == "Paddle") {
			BoxCollider2D collider = this.GetComponent<BoxCollider2D>();
			collider.size = new Vector2(this.spriteRend.sprite.bounds.size.x * (102.0f / 105.0f), this.spriteRend.sprite.bounds.size.y * (15.0f / 17.0f));
		} else if (this.tag == "Ball" || this.tag == "PowerUp") {
			CircleCollider2D collider = this.GetComponent<CircleCollider2D>();
			collider.radius = this.spriteRend.sprite.bounds.size.x/2;
		} else if (this.tag == "Lazer") {
			BoxCollider2D collider = this.GetComponent<BoxCollider2D>();
			collider.size = new Vector2(this.spriteRend.sprite.bounds.size.x * 2.0f/3.0f, this.spriteRend.sprite.bounds.size.y * 3.0f/4.0f);
		}
	}
}
