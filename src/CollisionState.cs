using UnityEngine;

/// <summary>
/// Whether the player stands on, or touches a wall of, collisionLayer. The positions are offsets
/// from the player, tested as EnemyHealth tests its head.
/// </summary>
public class CollisionState : MonoBehaviour {

	public LayerMask collisionLayer;
	public bool standing;
	public bool onWall;
	public Vector2 bottomPosition = Vector2.zero;
	public Vector2 rightPosition = Vector2.zero;
	public Vector2 leftPosition = Vector2.zero;
	public float collisionRadius = 0.2f;

	void FixedUpdate () {
		standing = Touches (bottomPosition);
		onWall = Touches (rightPosition) || Touches (leftPosition);
	}

	bool Touches (Vector2 pos) {
		pos.x += transform.position.x;
		pos.y += transform.position.y;
		return Physics2D.OverlapCircle (pos, collisionRadius, collisionLayer);
	}
}
