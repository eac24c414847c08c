// The start: does the engine's part with one level, as a scene would hold it, and plays a few
// seconds of it at 60 frames a second, printing what a player would see change.
using System;
using System.Collections.Generic;
using Lean;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// The jump touch is pressed on this frame and released four frames later, at frame 88.
	/// </summary>
	const int JumpFrame = 84;
	/// <summary>
	/// These are layer numbers. Each one is also a bit index, so 1 &lt;&lt; Solid is the mask for
	/// the Solid layer.
	/// </summary>
	const int Player = 8, Solid = 9, Enemy = 10, Spike = 11, Tramp = 12;

	/// <summary>
	/// Objects start inactive so that every component and field is set before SetActive (true)
	/// wakes the scripts. On an active object, AddComponent wakes each script at once.
	/// </summary>
	static GameObject Make (string name, float x, float y, string tag = "Untagged", int layer = 0)
	{
		var gameObject = new GameObject (name) { tag = tag, layer = layer };
		gameObject.SetActive (false);
		gameObject.transform.position = new Vector3 (x, y);
		return gameObject;
	}

	static void Main ()
	{
		new GameObject ("LeanTouch").AddComponent<LeanTouch> ();
		var ground = Make ("Ground", 15, 0, "Solid", Solid);
		ground.AddComponent<BoxCollider2D> ().size = new Vector2 (40, 1);
		ground.SetActive (true);

		var player = Make ("Player", 0, 1, "Player", Player);
		var body = player.AddComponent<Rigidbody2D> ();
		body.gravityScale = 4;
		player.AddComponent<CircleCollider2D> ();
		player.AddComponent<BoxCollider2D> ().size = new Vector2 (0.8f, 0.8f);
		player.AddComponent<Animator> ();
		player.AddComponent<InputState> ();
		var collisionState = player.AddComponent<CollisionState> ();
		collisionState.collisionLayer = 1 << Solid;
		collisionState.bottomPosition = new Vector2 (0, -0.55f);
		collisionState.rightPosition = new Vector2 (0.55f, 0);
		collisionState.leftPosition = new Vector2 (-0.55f, 0);
		var enemyState = player.AddComponent<EnemyCollisionState> ();
		enemyState.enemyLayer = 1 << Enemy;
		enemyState.spikeLayer = 1 << Spike;
		enemyState.trampLayer = 1 << Tramp;
		enemyState.feetPosition = new Vector2 (0, -0.5f);
		enemyState.headPosition = new Vector2 (0, 0.5f);
		enemyState.leftPosition = new Vector2 (-0.5f, 0);
		enemyState.rightPosition = new Vector2 (0.5f, 0);
		enemyState.collisionRadius = 0.3f;
		var walk = player.AddComponent<Walk> ();
		walk.inputButtons = new[] { Buttons.Left, Buttons.Right };
		walk.speed = 5;
		player.AddComponent<FaceDirection> ();
		var jump = player.AddComponent<MobileJump> ();
		jump.dustEffectPrefab = new GameObject ("Dust");
		jump.jumpSound = new AudioClip ();
		jump.jumpSpeed = 15;
		// Duck, ClimbLadder and CollisionWithEnemy all share this one array, so each turns off the
		// same walking and jumping scripts.
		var moves = new MonoBehaviour[] { walk, jump };
		var duck = player.AddComponent<Duck> ();
		duck.inputButtons = new[] { Buttons.Down };
		duck.disableScripts = moves;
		var climb = player.AddComponent<ClimbLadder> ();
		climb.inputButtons = new[] { Buttons.Down, Buttons.Up };
		climb.disableScripts = moves;
		var equip = player.AddComponent<Equip> ();
		equip.bombButton = new GameObject ("BombButton");
		// The array is empty, so equipping turns off no other script.
		equip.disableScripts = new MonoBehaviour[0];
		player.AddComponent<FireProjectile> ();
		var hits = player.AddComponent<CollisionWithEnemy> ();
		hits.playerHitEffect = new GameObject ("HitEffect");
		hits.diamondSprayer = new GameObject ("DiamondSprayer");
		hits.hurtClips = new[] { new AudioClip () };
		hits.disableScripts = moves;
		player.SetActive (true);

		var walker = Make ("Walker", 9, 1, "Enemy", Enemy);
		walker.AddComponent<CircleCollider2D> ();
		walker.AddComponent<Rigidbody2D> ().isKinematic = true;
		var walkerAnimator = walker.AddComponent<Animator> ();
		var follow = walker.AddComponent<FollowPlayer> ();
		follow.player = player.transform;
		follow.playerRange = 4;
		follow.playerLayer = 1 << Player;
		follow.posSpeed = 2;
		var health = walker.AddComponent<EnemyHealth> ();
		health.playerLayer = 1 << Player;
		health.head = new Vector2 (0, 0.6f);
		health.collisionRadius = 0.6f;
		walker.SetActive (true);

		new GameObject ("SceneTopRight").transform.position = new Vector3 (30, 10);
		new GameObject ("SceneBottomLeft").transform.position = new Vector3 (0, 0);
		var camera = Make ("Main Camera", 0, 1);
		camera.AddComponent<TwoDCamera> ().player = player.transform;
		camera.SetActive (true);
		var count = Make ("DiamondCount", 0, 0);
		var text = count.AddComponent<Text> ();
		count.AddComponent<DiamondCount> ();
		count.SetActive (true);

		// These counters are static, so they are set here rather than on any object.
		DiamondCount.diamonds = 3;
		LivesManager.lives = 3;
		// Each watched value is printed whenever it changes.
		var shown = new Dictionary<string, string> ();
		var watched = new (string name, Func<object> value)[] {
			("walking", () => walk.running),
			("feet on the walker", () => enemyState.hitPlayerFeet),
			("side hit", () => enemyState.hitPlayerLeftSide || enemyState.hitPlayerRightSide),
			("walker dead", () => walkerAnimator.GetBool ("Dead")),
			("walker in the level", () => (bool)walker),
			("score", () => ScoreManager.score),
			("diamond text", () => text.text),
			("lives", () => LivesManager.lives),
			("respawn asked", () => CollisionWithEnemy.respawn),
		};

		// The right arrow is held for the whole run, which walks the player from x 0 toward the
		// walker at x 9.
		Input.keysHeld.Add (KeyCode.RightArrow);
		for (int frame = 1; frame <= 240; frame++) {
			// 240 frames at 60 a second is 4 s, and frame 84 falls at 1.40 s.
			float time = frame / 60f;
			if (frame == JumpFrame)
				Input.touches.Add (new Touch { position = new Vector2 (Screen.width - 100, Screen.height / 2) });
			if (frame == JumpFrame + 4)
				Input.touches.Clear ();
			// A jump shows as vertical speed rising by more than 5 within one frame and ending
			// above 1. Gravity alone only lowers it.
			float speedBefore = body.velocity.y;
			Engine.Frame ();
			if (body.velocity.y > 1 && body.velocity.y > speedBefore + 5)
				Console.WriteLine ($"{time,5:0.00}s player jumps up at {body.velocity.y:0.0} from {player.transform.position}");
			foreach (var (name, value) in watched) {
				string now = value ().ToString ();
				// A value not yet in the dictionary is printed as well, so frame 1 shows every
				// starting value.
				if (!shown.TryGetValue (name, out var before) || before != now)
					Console.WriteLine ($"{time,5:0.00}s {name}: {now}");
				shown[name] = now;
			}
			// Every 30 frames, which is twice a second at 60 frames a second.
			if (frame % 30 == 0)
				Console.WriteLine ($"{time,5:0.00}s player at {player.transform.position}, walker at {walker.transform.position}, camera at {camera.transform.position}");
		}
	}
}
