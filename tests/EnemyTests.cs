/*
 * Checks the enemy scripts on objects built in the shared Scene. Each test runs the engine for set
 * spans of seconds, then asserts positions, animator parameters, tags and the static
 * ScoreManager.score. The helpers Walker, Worm, Follower, Seeker and Shroom each build one enemy
 * with its tuning and activate it only after every field is set. Kills are checked in steps: first
 * the death flag, then the 100-point score, then that the object compares false once destroyed.
 * The pathing tests rely on Seeker.StartPath, which searches unit grid cells around non-trigger
 * colliders that have no Rigidbody2D.
 */
using Pathfinding;
using UnityEngine;
using Xunit;

public class EnemyTests : Scene
{
	/// <summary>
	/// Builds a walker enemy and a player at (0, playerY), activating the player first. The head
	/// circle sits 0.5 above the walker with radius 0.3, and the health script watches only the
	/// player layer through the bit mask 1 &lt;&lt; PlayerLayer.
	/// </summary>
	static (GameObject walker, GameObject player) Walker (float playerY)
	{
		var player = Player (0, playerY);
		player.SetActive (true);
		var walker = Enemy ("Walker");
		walker.AddComponent<FollowPlayer> ().player = player.transform;
		var health = walker.AddComponent<EnemyHealth> ();
		health.playerLayer = 1 << PlayerLayer;
		health.head = new Vector2 (0, 0.5f);
		health.collisionRadius = 0.3f;
		walker.SetActive (true);
		return (walker, player);
	}

	[Fact]
	public void EnemyHealth_StompKillsTheWalker ()
	{
		// The player starts 1.2 up and falls at 5 per second, so it comes down onto the head
		// circle within the first 0.1 seconds.
		var (walker, player) = Walker (1.2f);
		player.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, -5);
		Engine.Run (0.1f);
		Assert.True (walker.GetComponent<Animator> ().GetBool ("Dead"));
		Assert.Equal (100, ScoreManager.score);
		Engine.Run (0.1f);
		// Once dead the walker stops following: its speed should be zero a tenth of a second
		// later, and the object should be gone by 0.7 seconds after the stomp.
		Assert.Equal (0f, walker.GetComponent<FollowPlayer> ().speed);
		Engine.Run (0.5f);
		Assert.False (walker);
	}

	[Fact]
	public void EnemyHealth_ContactBesideTheHeadNeitherKillsNorScores ()
	{
		// Moved 0.9 to the side at the player's height, the walker is beside the player rather
		// than under it, so no kill and no score are expected.
		var (walker, _) = Walker (0);
		walker.transform.position = new Vector3 (0.9f, 0);
		Engine.Run (0.1f);
		Assert.Equal (0, ScoreManager.score);
		Assert.False (walker.GetComponent<Animator> ().GetBool ("Dead"));
	}

	[Theory]
	[InlineData ("Bomb")]
	[InlineData ("NotPlayer")]
	public void EnemyHealth_BombOrDeathTriggerKillsWithTheLongerDelay (string killer)
	{
		// The player is 5 units up, out of the way, so only the killer object reaches the walker.
		var (walker, _) = Walker (5);
		Killer (killer);
		Engine.Run (0.1f);
		// The walker is retagged "NotEnemy" and moved to layer 20 before it is removed, and the
		// kill scores 100 at once.
		Assert.Equal ("NotEnemy", walker.tag);
		Assert.Equal (20, walker.layer);
		Assert.Equal (100, ScoreManager.score);
		// Unlike the stomp, this kill leaves the walker in place 0.9 seconds after the hit, and it
		// is gone only by 1.3 seconds.
		Engine.Run (0.8f);
		Assert.True (walker);
		Engine.Run (0.4f);
		Assert.False (walker);
	}

	/// <summary>
	/// Builds a flying worm at (4, 0) with a retreat point at (4, 4). One mask serves both
	/// playerLayer and healthLayer.
	/// </summary>
	static FlyingWorm Worm (Transform player)
	{
		var worm = Enemy ("Worm", 4, 0);
		var script = worm.AddComponent<FlyingWorm> ();
		script.player = player;
		script.moveAwayPoint = new GameObject ("Away").transform;
		script.moveAwayPoint.position = new Vector3 (4, 4);
		script.playerRange = 5;
		script.playerLayer = script.healthLayer = 1 << PlayerLayer;
		script.head = new Vector2 (0, 0.5f);
		script.collisionRadius = 0.1f;
		script.charge = 1;
		worm.SetActive (true);
		return script;
	}

	[Fact]
	public void FlyingWorm_AttacksRetreatsAfterContactThenAttacksAgain ()
	{
		var player = Player ();
		player.SetActive (true);
		var worm = Worm (player.transform);
		// Within playerRange 5 of the player, the worm should begin its attack and be near x 2,
		// with one decimal place of tolerance, after half a second.
		Engine.Run (0.5f);
		Assert.True (worm.startAttack);
		Assert.Equal (2, worm.transform.position.x, 1);
		// After reaching the player the worm flies away, above y 0.5, and one second later it
		// attacks again; touching the player scores nothing.
		Engine.Run (0.5f);
		Assert.True (worm.flyAway);
		Assert.True (worm.transform.position.y > 0.5f);
		Engine.Run (1);
		Assert.True (worm.attack);
		Assert.Equal (0, ScoreManager.score);
	}

	[Fact]
	public void FlyingWorm_BombKillsWithScore ()
	{
		// A bare object named Player is enough here, because the bomb is placed on the worm's own
		// position (4, 0).
		var worm = Worm (new GameObject ("Player").transform);
		Killer ("Bomb", 4, 0);
		Engine.Run (0.1f);
		Assert.True (worm.GetComponent<Animator> ().GetBool ("Dead"));
		Assert.Equal (100, ScoreManager.score);
		Engine.Run (1);
		Assert.False (worm);
	}

	/// <summary>
	/// Builds a follower at x with a trigger circle on the enemy layer, speeds of +2 and −2 and a
	/// timer of 2.
	/// </summary>
	static FollowPlayer Follower (Transform player, float x)
	{
		var walker = Make ("Walker", x, 0, "Enemy", EnemyLayer);
		walker.AddComponent<CircleCollider2D> ().isTrigger = true;
		var follow = walker.AddComponent<FollowPlayer> ();
		follow.player = player;
		follow.playerRange = 5;
		follow.playerLayer = 1 << PlayerLayer;
		follow.posSpeed = 2;
		follow.negSpeed = -2;
		follow.timer = 2;
		walker.SetActive (true);
		return follow;
	}

	[Fact]
	public void FollowPlayer_ChasesThenBacksOffAfterTouching ()
	{
		var player = Player ();
		player.SetActive (true);
		var follow = Follower (player.transform, 3);
		// Chasing from x 3 at speed 2 for 0.9 seconds gives 3 − 2 × 0.9 = 1.2, inside the asserted
		// range 1.1 to 1.4.
		Engine.Run (0.9f);
		float near = follow.transform.position.x;
		Assert.InRange (near, 1.1f, 1.4f);
		// After touching the player the follower backs off, gaining more than 0.3 in half a
		// second.
		Engine.Run (0.5f);
		Assert.True (follow.transform.position.x > near + 0.3f);
		// Three seconds in, the timer of 2 has had time to run out, so the next 0.2 seconds should
		// bring the follower back toward the player.
		Engine.Run (1.6f);
		float backedOff = follow.transform.position.x;
		Engine.Run (0.2f);
		Assert.True (follow.transform.position.x < backedOff);
	}

	[Fact]
	public void FollowPlayer_OnLookAwayChasesOnlyWhileThePlayerFacesAway ()
	{
		var player = Player ();
		player.SetActive (true);
		var follow = Follower (player.transform, 3);
		// With followOnLookAway set, the follower holds x 3 while the player's x scale is
		// positive, and moves only once that scale is flipped to −1.
		follow.followOnLookAway = true;
		Engine.Run (0.2f);
		Assert.Equal (3, follow.transform.position.x);
		player.transform.localScale = new Vector3 (-1, 1, 1);
		Engine.Run (0.2f);
		Assert.True (follow.transform.position.x < 3);
	}

	[Theory]
	[InlineData ("Bomb")]
	[InlineData ("EnemyDeathTrigger")]
	public void GhoastHealth_BombOrDeathTriggerKillsWithScore (string killer)
	{
		// The ghost needs only GhoastHealth. Each killer should set Dead, retag it "NotEnemy" and
		// score 100, and the ghost should be gone by 1.3 seconds.
		var ghost = Enemy ("Ghost");
		ghost.AddComponent<GhoastHealth> ();
		ghost.SetActive (true);
		Killer (killer);
		Engine.Run (0.1f);
		Assert.True (ghost.GetComponent<Animator> ().GetBool ("Dead"));
		Assert.Equal ("NotEnemy", ghost.tag);
		Assert.Equal (100, ScoreManager.score);
		Engine.Run (1.2f);
		Assert.False (ghost);
	}

	[Fact]
	public void GhoastMove_FollowsOnlyWhileThePlayerFacesAway ()
	{
		// The player here is a plain object with a circle collider on the player layer, at x −2
		// and facing away through x scale −1.
		var player = new GameObject ("Player") { layer = PlayerLayer };
		player.AddComponent<CircleCollider2D> ();
		player.transform.position = new Vector3 (-2, 0);
		player.transform.localScale = new Vector3 (-1, 1, 1);
		var ghost = Make ("Ghost");
		// The variable move holds the ghost's Animator, read for its IsMoving flag.
		var move = ghost.AddComponent<Animator> ();
		var script = ghost.AddComponent<GhoastMove> ();
		script.player = player.transform;
		script.playerRange = 5;
		script.playerLayer = 1 << PlayerLayer;
		ghost.SetActive (true);
		// In 0.25 seconds the ghost should come to about x −1, face the player with x scale 1 and
		// be moving. Once the player turns toward it (scale 1), it should stay at −1 and stop.
		Engine.Run (0.25f);
		Assert.Equal (-1, ghost.transform.position.x, 1);
		Assert.Equal (1, ghost.transform.localScale.x);
		Assert.True (move.GetBool ("IsMoving"));
		player.transform.localScale = Vector3.one;
		Engine.Run (0.25f);
		Assert.Equal (-1, ghost.transform.position.x, 1);
		Assert.False (move.GetBool ("IsMoving"));
	}

	[Theory]
	[InlineData (1)]
	[InlineData (0)]
	public void InstantDeath_PlayerWithLivesLeftLosesTheDiamonds (int lives)
	{
		// With lives 1 the pit should set InstantDeath.instaDeath and zero both the diamonds (5)
		// and the extra-life diamonds (2). With lives 0 neither count changes and instaDeath stays
		// false.
		LivesManager.lives = lives;
		DiamondCount.diamonds = 5;
		ExtraLife.extraLifeDiamonds = 2;
		Box ("Pit", 0, 0, 1, 1, trigger: true).AddComponent<InstantDeath> ();
		Player ().SetActive (true);
		Engine.Run (0.1f);
		Assert.Equal (lives > 0, InstantDeath.instaDeath);
		Assert.Equal (lives > 0 ? 0 : 5, DiamondCount.diamonds);
		Assert.Equal (lives > 0 ? 0 : 2, ExtraLife.extraLifeDiamonds);
	}

	[Fact]
	public void PlantMove_RisesWithItsColliderThenRestsWithoutIt ()
	{
		// howFast and howFar are given through SetSerialized rather than by plain assignment.
		var plant = Make ("Plant");
		var collider = plant.AddComponent<BoxCollider2D> ();
		var move = plant.AddComponent<PlantMove> ();
		move.startMove = 1;
		SetSerialized (move, "howFast", new Vector3 (0, 1));
		SetSerialized (move, "howFar", new Vector3 (0, 5));
		plant.SetActive (true);
		// Expected timeline: at 0.5 seconds y is about 0.5 with the collider on; at 1.5 seconds y
		// is about 1 with it off; at 2.5 seconds the plant has started below 1 with the collider
		// on again.
		Engine.Run (0.5f);
		Assert.True (collider.enabled);
		Assert.Equal (0.5f, plant.transform.position.y, 1);
		Engine.Run (1);
		Assert.False (collider.enabled);
		Assert.Equal (1, plant.transform.position.y, 1);
		Engine.Run (1);
		Assert.True (collider.enabled);
		Assert.True (plant.transform.position.y < 1);
	}

	[Fact]
	public void ReverseOnPlayerCollision_FlipsWhileThePlayerIsInSight ()
	{
		// The sight line runs from SightStart at the origin to SightEnd at (3, 0), and the box
		// placed at (2, 0) lies on it.
		var enemy = Make ("Enemy");
		var reverse = enemy.AddComponent<ReverseOnPlayerCollision> ();
		reverse.sightStart = new GameObject ("SightStart").transform;
		reverse.sightEnd = new GameObject ("SightEnd").transform;
		reverse.sightEnd.position = new Vector3 (3, 0);
		enemy.SetActive (true);
		var other = Box ("Other", 2, 0, 0.5f, 0.5f, layer: EnemyLayer);
		// On the enemy layer the box causes no flip. Switched to the player layer, it flips x
		// scale to −1 within one frame.
		Engine.Frame ();
		Assert.Equal (1, enemy.transform.localScale.x);
		other.layer = PlayerLayer;
		Engine.Frame ();
		Assert.Equal (-1, enemy.transform.localScale.x);
		// Lifting the box off the line to (2, 1) does not flip the enemy back.
		other.transform.position = new Vector3 (2, 1);
		Engine.Run (0.1f);
		Assert.Equal (-1, enemy.transform.localScale.x);
	}

	/// <summary>
	/// Builds a seeker with a wall box at (3, 0). The Rigidbody2D is made non-kinematic so impulse
	/// forces can move it, and a waypoint counts as reached within 0.5.
	/// </summary>
	static SeekingEnemyAI Seeker (Vector3 target)
	{
		Box ("Wall", 3, 0, 1, 3);
		var enemy = Enemy ("Seeker");
		enemy.GetComponent<Rigidbody2D> ().isKinematic = false;
		enemy.AddComponent<Seeker> ();
		var ai = enemy.AddComponent<SeekingEnemyAI> ();
		ai.target = new GameObject ("Target").transform;
		ai.target.position = target;
		ai.fMode = ForceMode2D.Impulse;
		ai.nextWaypointDistance = 0.5f;
		enemy.SetActive (true);
		return ai;
	}

	[Fact]
	public void SeekingEnemyAI_FollowsAPathAroundTheWallAndRenewsIt ()
	{
		// A target at (6, 0) puts the wall between enemy and goal. StartPath puts the exact start
		// first and the exact end last in vectorPath. A waypoint with |y| ≥ 2 shows the path goes
		// round the wall rather than through it.
		var ai = Seeker (new Vector3 (6, 0));
		Engine.Run (0.05f);
		Assert.Equal (Vector3.zero, ai.path.vectorPath[0]);
		Assert.Equal (new Vector3 (6, 0), ai.path.vectorPath[^1]);
		Assert.Contains (ai.path.vectorPath, p => System.Math.Abs (p.y) >= 2);
		Assert.True (ai.GetComponent<Rigidbody2D> ().velocity.magnitude > 0);
		// After the target moves, 0.15 more seconds must give a renewed path that ends at (6, 4).
		ai.target.position = new Vector3 (6, 4);
		Engine.Run (0.15f);
		Assert.Equal (new Vector3 (6, 4), ai.path.vectorPath[^1]);
	}

	[Fact]
	public void SeekingEnemyAI_KeepsItsPathWhenNoWayExists ()
	{
		var ai = Seeker (new Vector3 (6, 0));
		Engine.Run (0.05f);
		Path before = ai.path;
		// The four boxes close a ring round the target's cell. StartPath counts the goal cell as
		// open, but none of its neighbours are, so the search empties its queue inside the grid
		// bounds (every wall corner plus a 2-cell margin) and returns error true.
		Box ("Top", 6, 2, 5, 1);
		Box ("Bottom", 6, -2, 5, 1);
		Box ("Left", 4, 0, 1, 3);
		Box ("Right", 8, 0, 1, 3);
		Assert.True (ai.GetComponent<Seeker> ().StartPath (ai.transform.position, ai.target.position).error);
		Engine.Run (0.3f);
		// The AI should keep its earlier Path object rather than take the failed one.
		Assert.Same (before, ai.path);
	}

	[Fact]
	public void SeekingEnemyAI_DeathTriggerKillsWithScore ()
	{
		var ai = Seeker (new Vector3 (6, 0));
		Killer ("EnemyDeathTrigger");
		Engine.Run (0.1f);
		// This enemy's death shows as the animator flag isBomb, scores 100, and the object should
		// be gone within 0.9 seconds.
		Assert.True (ai.GetComponent<Animator> ().GetBool ("isBomb"));
		Assert.Equal (100, ScoreManager.score);
		Engine.Run (0.8f);
		Assert.False (ai);
	}

	/// <summary>
	/// Builds a shroom over a 10-wide ground box at y −1 on the solid layer. It has a head circle
	/// 0.5 above it (radius 0.3) for stomps and a foot circle 0.5 below it (radius 0.2) against
	/// solid ground.
	/// </summary>
	static ShroomHealth Shroom (float y)
	{
		Box ("Ground", 0, -1, 10, 1, "Solid", SolidLayer);
		var shroom = Enemy ("Shroom", 0, y);
		shroom.GetComponent<Rigidbody2D> ().isKinematic = false;
		shroom.AddComponent<BoxCollider2D> ().size = new Vector2 (0.5f, 0.5f);
		shroom.AddComponent<ShroomWalk> ();
		var health = shroom.AddComponent<ShroomHealth> ();
		health.playerLayer = 1 << PlayerLayer;
		health.head = new Vector2 (0, 0.5f);
		health.collisionRadius = 0.3f;
		health.solidLayer = 1 << SolidLayer;
		health.foot = new Vector2 (0, -0.5f);
		health.footCollisionRadius = 0.2f;
		health.jumpSound = new AudioClip ();
		health.jumpEffectPrefab = new GameObject ("JumpEffect");
		shroom.SetActive (true);
		return health;
	}

	[Fact]
	public void ShroomHealth_BouncesOffTheGroundWithSoundAndEffect ()
	{
		// Set on the ground, the shroom should bounce with velocity (2, 30). The sound check finds
		// the object that PlayClipAtPoint names "One shot audio", which lasts the clip's length of
		// 1 second. The effect is looked up by its clone name.
		var shroom = Shroom (0);
		Engine.Run (0.1f);
		Assert.Equal (new Vector2 (2, 30), shroom.GetComponent<Rigidbody2D> ().velocity);
		Assert.Same (shroom.jumpSound, GameObject.Find ("One shot audio").GetComponent<AudioSource> ().clip);
		Assert.True (GameObject.Find ("JumpEffect(Clone)"));
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void ShroomHealth_OnlyAStompKillsAndScores (bool stomp)
	{
		// At y 5 the shroom is far above the ground. The second circle, 0.5 lower, shows whether a
		// kill disables colliders beyond the first.
		var shroom = Shroom (5);
		var secondCircle = shroom.gameObject.AddComponent<CircleCollider2D> ();
		secondCircle.offset = new Vector2 (0, -0.5f);
		// A stomp starts the player 1.2 above the shroom, falling at 5 per second. The miss places
		// the player 0.9 to the side at the same height.
		var player = Player (stomp ? 0 : 0.9f, stomp ? 6.2f : 5);
		if (stomp)
			player.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, -5);
		player.SetActive (true);
		// Speed 0 keeps ShroomWalk from moving the shroom out from under the player.
		shroom.GetComponent<ShroomWalk> ().speed = 0;
		Engine.Run (0.1f);
		// A stomp should set Death, make the body kinematic, disable the second circle, score 100
		// and remove the shroom within 0.7 seconds. The miss does none of these.
		Assert.Equal (stomp, shroom.GetComponent<Animator> ().GetBool ("Death"));
		Assert.Equal (stomp, shroom.GetComponent<Rigidbody2D> ().isKinematic);
		Assert.Equal (stomp, !secondCircle.enabled);
		Assert.Equal (stomp ? 100 : 0, ScoreManager.score);
		Engine.Run (0.6f);
		Assert.Equal (stomp, !shroom);
	}
}
