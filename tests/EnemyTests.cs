using UnityEngine;
using Xunit;

public class EnemyTests : Scene
{
	static GameObject Walker (Transform player, float x = 0, float y = 0)
	{
		var walker = Make ("Walker", x, y, "Enemy", EnemyLayer);
		walker.AddComponent<CircleCollider2D> ();
		walker.AddComponent<Rigidbody2D> ().isKinematic = true;
		walker.AddComponent<Animator> ();
		walker.AddComponent<FollowPlayer> ().player = player;
		var health = walker.AddComponent<EnemyHealth> ();
		health.playerLayer = 1 << PlayerLayer;
		health.head = new Vector2 (0, 0.5f);
		health.collisionRadius = 0.3f;
		return walker;
	}

	[Fact]
	public void EnemyHealth_StompKillsTheWalker ()
	{
		var player = Player (0, 1.2f);
		player.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, -5);
		player.SetActive (true);
		var walker = Walker (player.transform);
		walker.SetActive (true);

		Engine.Run (0.1f);
		Assert.True (walker.GetComponent<Animator> ().GetBool ("Dead"));
		Assert.Equal (100, ScoreManager.score);
		Assert.Equal (0f, walker.GetComponent<FollowPlayer> ().speed);
		Engine.Run (0.6f);
		Assert.False (walker);
	}
}
