/*
 * Checks the player's movement and combat scripts on a player object from the shared Scene. Input
 * goes in through Input.keysHeld and touches, and the tests read back velocities, scales, flags
 * and spawned objects. Script<T> gives each AbstractBehavior its buttons and the scripts it
 * switches off while it acts. Sounds are checked through the "One shot audio" object that
 * AudioSource.PlayClipAtPoint creates, and spawned prefabs through their "(Clone)" names. Touch
 * positions are pixels on the 1920 × 1080 screen, so x 1800 is near the right edge and x 100 near
 * the left.
 */
using UnityEngine;
using Xunit;

/// <summary>The player's scripts, on a player built as the scene holds it.</summary>
public class PlayerTests : Scene
{
	/// <summary>
	/// LeftRight goes to Walk and MobileWallJump, and DownUp to ClimbLadder and Shrink.
	/// </summary>
	static readonly Buttons[] LeftRight = { Buttons.Left, Buttons.Right }, DownUp = { Buttons.Down, Buttons.Up };

	/// <summary>
	/// A 20-wide solid floor at y −1.5 on the solid layer, for tests that need the player standing.
	/// </summary>
	static void Ground () => Box ("Ground", 0, -1.5f, 20, 1, "Solid", SolidLayer);

	/// <summary>
	/// The scripts passed in disable are the ones T should switch off while it acts.
	/// </summary>
	static T Script<T> (GameObject player, Buttons[] buttons, params MonoBehaviour[] disable) where T : AbstractBehavior, new()
	{
		var script = player.AddComponent<T> ();
		script.inputButtons = buttons;
		script.disableScripts = disable;
		return script;
	}

	static Walk Walker (GameObject player) => Script<Walk> (player, LeftRight);

	static Vector2 Velocity (GameObject player) => player.GetComponent<Rigidbody2D> ().velocity;

	static AudioClip LastSound () => GameObject.Find ("One shot audio").GetComponent<AudioSource> ().clip;

	// Finds a clone and renames it, so that the next Find sees only a newer one.
	static bool Spawned (string name)
	{
		var clone = GameObject.Find (name + "(Clone)");
		if (clone)
			clone.name = "seen";
		return clone;
	}

	/// <summary>
	/// Holds the touch for one frame and releases it in the next, so scripts see both the press and
	/// the lift.
	/// </summary>
	static void Tap (float x, float y)
	{
		Touch (x, y);
		Engine.Frame ();
		Input.touches.Clear ();
		Engine.Frame ();
	}

	[Fact]
	public void ClimbLadder_UpButtonClimbsAndLeavingRestores ()
	{
		var player = Player ();
		var walk = Walker (player);
		var climb = Script<ClimbLadder> (player, DownUp, walk);
		player.SetActive (true);
		var ladder = Box ("Ladder", 0, 2, 1, 6, "Ladder", trigger: true);
		// Holding Up for 0.5 seconds should start the climb, make the body kinematic, disable Walk
		// and lift the player to y 2.2–2.5.
		Input.keysHeld.Add (KeyCode.UpArrow);
		Engine.Run (0.5f);
		Assert.True (climb.isClimbing);
		Assert.True (player.GetComponent<Rigidbody2D> ().isKinematic);
		Assert.False (walk.enabled);
		Assert.InRange (player.transform.position.y, 2.2f, 2.5f);
		Input.keysHeld.Clear ();
		// Deactivating the ladder takes the player out of it, so the climb ends and both the body
		// and Walk are restored.
		ladder.SetActive (false);
		Engine.Run (0.1f);
		Assert.False (climb.isClimbing);
		Assert.False (player.GetComponent<Rigidbody2D> ().isKinematic);
		Assert.True (walk.enabled);
	}

	[Fact]
	public void ClimbLadder_TouchAboveMiddleClimbsButDownIsIgnoredWhileStanding ()
	{
		Ground ();
		var player = Player ();
		var climb = Script<ClimbLadder> (player, DownUp);
		player.SetActive (true);
		Box ("Ladder", 0, 2, 1, 6, "Ladder", trigger: true);
		// Standing on the ground inside a ladder, Down does nothing: y stays 0.
		Input.keysHeld.Add (KeyCode.DownArrow);
		Engine.Run (0.3f);
		Assert.Equal (0, player.transform.position.y);
		Assert.False (climb.isClimbing);
		Input.keysHeld.Clear ();
		// A touch at x 960, y 800 is in the middle column above the screen's midline of 540, and
		// it starts a climb.
		Touch (960, 800);
		Engine.Run (0.3f);
		Assert.True (climb.isClimbing);
		Assert.True (player.transform.position.y > 1);
	}

	/// <summary>
	/// Gives the player shooting, an equipment slot and the hurt handler. The bomb button, hit
	/// effect and sprayer are bare objects used as prefabs.
	/// </summary>
	static CollisionWithEnemy Fighter (GameObject player)
	{
		player.AddComponent<FireProjectile> ();
		player.AddComponent<Equip> ().bombButton = new GameObject ("BombButton");
		var hits = player.AddComponent<CollisionWithEnemy> ();
		hits.hurtClips = new[] { new AudioClip () };
		hits.playerHitEffect = new GameObject ("HitEffect");
		hits.diamondSprayer = new GameObject ("Sprayer");
		player.SetActive (true);
		return hits;
	}

	[Fact]
	public void CollisionWithEnemy_HitWithDiamondsSpraysThemAndLeavingClearsThem ()
	{
		DiamondCount.diamonds = 5;
		ExtraLife.extraLifeDiamonds = 3;
		var player = Player ();
		var hits = Fighter (player);
		var equip = player.GetComponent<Equip> ();
		equip.currentItem = 1;
		var enemy = Enemy ("Enemy", 1, 0);
		// The enemy at (1, 0) is activated only after the player has been in the scene for 1.05
		// seconds. tripJump is set just before, so the hit can be seen to clear it.
		Engine.Run (1.05f);
		MobileJump.tripJump = true;
		enemy.SetActive (true);
		Engine.Run (0.05f);
		// A hit while holding diamonds sprays them and shows the hit effect without costing a
		// life, and drops the equipped item to 0.
		Assert.True (Spawned ("Sprayer"));
		Assert.True (Spawned ("HitEffect"));
		Assert.True (hits.hurtAnimation);
		Assert.False (CollisionWithEnemy.respawn || CollisionWithEnemy.dead);
		Assert.False (MobileJump.tripJump);
		Assert.Equal (0, equip.currentItem);
		// The knock back ends the contact.
		Engine.Run (0.05f);
		// The diamond counts fall from 5 and 3 to 0 only on this second run.
		Assert.Equal (0, DiamondCount.diamonds);
		Assert.Equal (0, ExtraLife.extraLifeDiamonds);
	}

	[Theory]
	[InlineData ("Enemy", EnemyLayer, 1, 0, 1)]
	[InlineData ("Spike", SpikeLayer, 0, -1, 1)]
	[InlineData ("EnemyPlant", EnemyLayer, -1, 0, 0)]
	public void CollisionWithEnemy_HitWithoutDiamondsRespawnsOrKills (string tag, int layer, float x, float y, int lives)
	{
		// Each hazard comes from a different side. With a life left the player respawns and keeps
		// every collider. With none it dies, turns kinematic and loses all colliders, including
		// the extra circle added here.
		LivesManager.lives = lives;
		var player = Player ();
		var secondCircle = player.AddComponent<CircleCollider2D> ();
		Fighter (player);
		var hazard = Enemy (tag, x, y, tag);
		hazard.layer = layer;
		hazard.SetActive (true);
		Engine.Run (0.05f);
		Assert.Equal (lives > 0, CollisionWithEnemy.respawn);
		Assert.Equal (lives == 0, CollisionWithEnemy.dead);
		Assert.Equal (lives == 0, player.GetComponent<CollisionWithEnemy> ().deadAnimation);
		Assert.Equal (lives == 0, player.GetComponent<Rigidbody2D> ().isKinematic);
		Assert.Equal (lives > 0, player.GetComponent<CircleCollider2D> ().enabled);
		Assert.Equal (lives > 0, player.GetComponent<BoxCollider2D> ().enabled);
		Assert.Equal (lives > 0, secondCircle.enabled);
	}

	[Fact]
	public void CollisionWithEnemy_DeathTriggerAtNoLivesKills ()
	{
		MobileJump.tripJump = true;
		var player = Player ();
		Fighter (player);
		player.GetComponent<Equip> ().currentItem = 1;
		Box ("Pit", 0, 0, 2, 2, "PlayerDeathTrigger", trigger: true);
		Engine.Run (0.05f);
		Assert.True (CollisionWithEnemy.dead);
		Assert.False (MobileJump.tripJump);
		Assert.Equal (0, player.GetComponent<Equip> ().currentItem);
		Assert.True (player.GetComponent<Rigidbody2D> ().isKinematic);
	}

	[Theory]
	[InlineData (false, 30)]
	[InlineData (true, 45)]
	public void CollisionWithEnemy_StompBouncesHigherWhileJumpIsHeld (bool holdJump, float speed)
	{
		DiamondCount.diamonds = 5;
		var player = Player ();
		Fighter (player);
		Enemy ("Enemy", 0, -1).SetActive (true);
		// The enemy lies right under the player at (0, −1). Holding a touch on the right side,
		// where jumps are taken, raises the bounce from 30 to 45.
		if (holdJump)
			Touch (1800, 500);
		Engine.Run (0.05f);
		Assert.Equal (speed, Velocity (player).y);
		Assert.False (CollisionWithEnemy.respawn || CollisionWithEnemy.dead);
		// Bouncing away ends the contact, and a stomp costs no diamonds.
		Engine.Run (0.1f);
		Assert.Equal (5, DiamondCount.diamonds);
	}

	[Theory]
	[InlineData ("Tramp", 100)]
	[InlineData ("BouncingBlock", 35)]
	public void CollisionWithEnemy_TrampolinesBounce (string tag, float speed)
	{
		var player = Player ();
		Fighter (player);
		// Each surface sits under the player on the trampoline layer: a Tramp gives 100 and a
		// BouncingBlock 35.
		Box (tag, 0, -1, 1, 1, tag, TrampLayer);
		Engine.Run (0.05f);
		Assert.Equal (speed, Velocity (player).y);
	}

	/// <summary>
	/// ClimbLadder also listens to Down alongside Duck, and Duck switches off Walk while ducking.
	/// </summary>
	static (Duck duck, Walk walk) Ducker (GameObject player)
	{
		var walk = Walker (player);
		Script<ClimbLadder> (player, DownUp);
		var duck = Script<Duck> (player, new[] { Buttons.Down }, walk);
		player.SetActive (true);
		return (duck, walk);
	}

	[Fact]
	public void Duck_DownButtonDucksAndLettingGoRestores ()
	{
		var player = Player ();
		var (duck, walk) = Ducker (player);
		Input.keysHeld.Add (KeyCode.DownArrow);
		// Ducking turns off both colliders, CollisionState and Walk; releasing Down turns all four
		// back on within one frame.
		Engine.Run (0.05f);
		Assert.True (duck.ducking);
		Assert.False (player.GetComponent<CircleCollider2D> ().enabled || player.GetComponent<BoxCollider2D> ().enabled);
		Assert.False (player.GetComponent<CollisionState> ().enabled || walk.enabled);
		Input.keysHeld.Clear ();
		Engine.Frame ();
		Assert.False (duck.ducking);
		Assert.True (player.GetComponent<CircleCollider2D> ().enabled && player.GetComponent<BoxCollider2D> ().enabled);
		Assert.True (player.GetComponent<CollisionState> ().enabled && walk.enabled);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void Duck_TouchInTheLowerMiddleDucksOnlyWhenStanding (bool standing)
	{
		if (standing)
			Ground ();
		var (duck, _) = Ducker (Player ());
		// A touch at (960, 200), low in the middle column, ducks only when there is ground
		// underfoot.
		Touch (960, 200);
		Engine.Run (0.05f);
		Assert.Equal (standing, duck.ducking);
	}

	[Fact]
	public void Equip_ItemShowsTheBombButtonAndABombHitDropsIt ()
	{
		var player = Player ();
		var fire = player.AddComponent<FireProjectile> ();
		fire.projectilePrefab = new GameObject ("Bomb");
		var equip = player.AddComponent<Equip> ();
		var button = equip.bombButton = new GameObject ("BombButton");
		player.SetActive (true);
		Assert.False (button.activeSelf);
		equip.currentItem = 1;
		// EquippedItem changes as soon as currentItem is assigned, before any frame runs, but the
		// bomb button appears only on the next frame.
		Assert.Equal (1, player.GetComponent<Animator> ().GetInteger ("EquippedItem"));
		Engine.Frame ();
		Assert.True (button.activeSelf);
		// A bomb hit clears the item, the animator value and the projectile prefab, and it hides
		// the button.
		equip.hitWithBomb = true;
		Engine.Frame ();
		Assert.Equal (0, equip.currentItem);
		Assert.Equal (0, player.GetComponent<Animator> ().GetInteger ("EquippedItem"));
		Assert.Null (fire.projectilePrefab);
		Assert.False (button.activeSelf);
	}

	[Fact]
	public void FireProjectile_ThrowsTheWayThePlayerFacesOnlyWithAPrefab ()
	{
		var player = Player ();
		player.transform.localScale = new Vector3 (-1, 1, 1);
		var fire = player.AddComponent<FireProjectile> ();
		fire.projectilePrefab = new GameObject ("Bomb");
		fire.projectilePrefab.AddComponent<Rigidbody2D> ();
		player.SetActive (true);
		fire.Fire ();
		// Facing left through x scale −1, the bomb is thrown at (−10, 5).
		Assert.Equal (new Vector2 (-10, 5), GameObject.Find ("Bomb(Clone)").GetComponent<Rigidbody2D> ().velocity);
		// Spawned renames this clone, so the second Fire, with no prefab, is checked against a
		// fresh lookup.
		Assert.True (Spawned ("Bomb"));
		fire.projectilePrefab = null;
		fire.Fire ();
		Assert.False (Spawned ("Bomb"));
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void MobileJump_BootGivesTwoAirJumpsWithDust (bool boot)
	{
		Ground ();
		var player = Player ();
		var jump = player.AddComponent<MobileJump> ();
		jump.dustEffectPrefab = new GameObject ("Dust");
		jump.jumpSound = new AudioClip ();
		player.SetActive (true);
		if (boot)
			Box ("Boot", 0, 0, 0.5f, 0.5f, "Boot", trigger: true);
		Engine.Run (0.1f);
		Tap (1800, 500);
		// The first tap on the ground gives vertical velocity 38 and the jump sound, but no dust.
		Assert.Equal (38, Velocity (player).y);
		Assert.Same (jump.jumpSound, LastSound ());
		Assert.False (Spawned ("Dust"));
		Engine.Run (0.1f);
		// Velocity is zeroed before each tap, so a y of 38 can only come from a new jump. With the
		// boot the first two air jumps work and spawn dust and the third fails; without it none
		// works.
		for (int airJump = 1; airJump <= 3; airJump++) {
			player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			Tap (1800, 500);
			Assert.Equal (boot && airJump < 3, Velocity (player).y == 38);
			Assert.Equal (boot && airJump < 3, Spawned ("Dust"));
			Engine.Run (0.2f);
		}
	}

	[Fact]
	public void MobileJump_AnotherFingerLiftingDoesNotJumpAgain ()
	{
		Ground ();
		var player = Player ();
		player.AddComponent<MobileJump> ().jumpSound = new AudioClip ();
		player.SetActive (true);
		Engine.Run (0.1f);
		// Finger 0 holds the jump side while finger 1 holds the left side, and together they give
		// one jump to 38.
		Touch (1800, 500, 0);
		Touch (100, 500, 1);
		Engine.Run (0.2f);
		Assert.Equal (38, Velocity (player).y);
		// Back on the ground, still holding the jump finger, the other finger lifts.
		player.transform.position = Vector3.zero;
		player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		Engine.Frame ();
		Input.touches.RemoveAll (t => t.fingerId == 1);
		// Finger 1 lifting while finger 0 is still held must not count as a new jump, so y stays
		// 0.
		Engine.Run (0.05f);
		Assert.Equal (0, Velocity (player).y);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void MobileWallJump_TouchOnAWallJumpsAwayUnlessADirectionIsHeld (bool holdRight)
	{
		// The wall stands to the player's right at x 1.5, on the solid layer.
		Box ("Wall", 1.5f, 0, 1, 4, "Solid", SolidLayer);
		var player = Player ();
		var walk = Walker (player);
		var wallJump = Script<MobileWallJump> (player, LeftRight, walk);
		wallJump.wallJumpSmokeEffect = new GameObject ("Smoke");
		wallJump.wallJumpSound = new AudioClip ();
		player.SetActive (true);
		if (holdRight)
			Input.keysHeld.Add (KeyCode.RightArrow);
		Engine.Run (0.05f);
		Touch (1800, 500);
		Engine.Frame ();
		var inputState = player.GetComponent<InputState> ();
		// Holding Right, toward the wall, keeps the direction Right and gives no jump.
		if (holdRight) {
			Assert.Equal (Directions.Right, inputState.direction);
			Assert.Equal (0, Velocity (player).y);
			return;
		}
		// With no direction held, the jump pushes away from the wall: direction Left, velocity
		// (−20, 38), Walk off and smoke spawned. 0.25 seconds after release Walk is back, and the
		// last sound played is the wall-jump clip.
		Assert.Equal (Directions.Left, inputState.direction);
		Assert.Equal (new Vector2 (-20, 38), Velocity (player));
		Assert.False (walk.enabled);
		Assert.True (Spawned ("Smoke"));
		Input.touches.Clear ();
		Engine.Run (0.25f);
		Assert.True (walk.enabled);
		Assert.Same (wallJump.wallJumpSound, LastSound ());
	}

	static (Shrink shrink, FaceDirection face) Shrinker (GameObject player)
	{
		var face = player.AddComponent<FaceDirection> ();
		Script<ClimbLadder> (player, DownUp);
		var shrink = Script<Shrink> (player, DownUp);
		player.SetActive (true);
		return (shrink, face);
	}

	[Fact]
	public void Shrink_PinchTogglesAndTheButtonsSetIt ()
	{
		var player = Player ();
		var (shrink, face) = Shrinker (player);
		// Fingers 200 pixels apart, then 400 apart on the next frame: the spreading pinch toggles
		// shrinking, setting the y scale and FaceDirection's yScaleLarge to 0.5.
		Touch (800, 500, 0);
		Touch (1000, 500, 1);
		Engine.Frame ();
		Touch (700, 500, 0);
		Touch (1100, 500, 1);
		Engine.Run (0.05f);
		Assert.True (shrink.isShrinking);
		Assert.Equal (0.5f, face.yScaleLarge);
		Assert.Equal (0.5f, player.transform.localScale.y);
		Input.touches.Clear ();
		// Holding Down then sets the y scale back to 1, and holding Up sets yScaleLarge to 0.5
		// again.
		Input.keysHeld.Add (KeyCode.DownArrow);
		Engine.Run (0.05f);
		Assert.Equal (1, player.transform.localScale.y);
		Input.keysHeld.Clear ();
		Input.keysHeld.Add (KeyCode.UpArrow);
		Engine.Frame ();
		Assert.Equal (0.5f, face.yScaleLarge);
	}

	[Fact]
	public void Shrink_ButtonsAreIgnoredWhileClimbing ()
	{
		Box ("Ladder", 0, 2, 1, 6, "Ladder", trigger: true);
		var (shrink, _) = Shrinker (Player ());
		Engine.Run (0.05f);
		// Inside a ladder, Up goes to ClimbLadder: the player climbs and shrinking stays off.
		Input.keysHeld.Add (KeyCode.UpArrow);
		Engine.Run (0.1f);
		Assert.True (shrink.GetComponent<ClimbLadder> ().isClimbing);
		Assert.False (shrink.isShrinking);
	}

	[Fact]
	public void Walk_TouchInTheLeftThirdRunsAndTurnsThePlayer ()
	{
		var player = Player ();
		var walk = Walker (player);
		player.AddComponent<FaceDirection> ();
		player.SetActive (true);
		// A touch at x 100 should run left at 10 and flip x scale to −1. A touch at x 500 then
		// gives +10 and scale 1, and with no touches left running stops at x velocity 0.
		Touch (100, 500);
		Engine.Run (0.05f);
		Assert.True (walk.running);
		Assert.Equal (-10, Velocity (player).x);
		Assert.Equal (-1, player.transform.localScale.x);
		Touch (500, 500);
		Engine.Run (0.05f);
		Assert.Equal (10, Velocity (player).x);
		Assert.Equal (1, player.transform.localScale.x);
		Input.touches.Clear ();
		Engine.Frame ();
		Assert.False (walk.running);
		Assert.Equal (0, Velocity (player).x);
	}
}
