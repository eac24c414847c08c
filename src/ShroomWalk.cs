using UnityEngine;

/// <summary>
/// Walks the mushroom along its facing (the sign of its x scale), keeping the vertical velocity
/// that ShroomHealth's bounce sets.
/// </summary>
public class ShroomWalk : MonoBehaviour {

	public float speed = 2f;

	Rigidbody2D rb;

	void Start () {
		rb = GetComponent<Rigidbody2D> ();
	}

	void FixedUpdate () {
		rb.velocity = new Vector2 (speed * Mathf.Sign (transform.localScale.x), rb.velocity.y);
	}
}
