using UnityEngine;

/// <summary>
/// Which part of the player touches what hurts (enemyLayer), a trampoline (trampLayer) or a spike
/// (spikeLayer). Trampolines and spikes count under the feet.
/// </summary>
public class EnemyCollisionState : MonoBehaviour {

	public LayerMask enemyLayer;
	public LayerMask trampLayer;
	public LayerMask spikeLayer;

	public bool hitPlayerFeet;
	public bool hitPlayerHead;
	public bool hitPlayerLeftSide;
	public bool hitPlayerRightSide;
	public bool hitTramp;
	public bool hitSpike;

	public Vector2 feetPosition = Vector2.zero;
	public Vector2 headPosition = Vector2.zero;
	public Vector2 leftPosition = Vector2.zero;
	public Vector2 rightPosition = Vector2.zero;
	public float collisionRadius = 0.2f;

	void FixedUpdate () {
		hitPlayerFeet = Touches (feetPosition, enemyLayer);
		hitPlayerHead = Touches (headPosition, enemyLayer);
		hitPlayerLeftSide = Touches (leftPosition, enemyLayer);
		hitPlayerRightSide = Touches (rightPosition, enemyLayer);
		hitTramp = Touches (feetPosition, trampLayer);
		hitSpike = Touches (feetPosition, spikeLayer);
	}

	bool Touches (Vector2 pos, LayerMask layer) {
		pos.x += transform.position.x;
		pos.y += transform.position.y;
		return Physics2D.OverlapCircle (pos, collisionRadius, layer);
	}
}
