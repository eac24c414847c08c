using Lean;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in holds one static world.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared world with a LeanTouch object, and builds its objects inactive,
/// so that Awake runs once the inspector's settings are in, as in a scene.
/// </summary>
public abstract class Scene
{
	public const int PlayerLayer = 8, SolidLayer = 9, EnemyLayer = 10, SpikeLayer = 11, TrampLayer = 12;

	protected Scene ()
	{
		Engine.Reset ();
		DiamondCount.diamonds = ScoreManager.score = LivesManager.lives = ExtraLife.extraLifeDiamonds = 0;
		MobileJump.tripJump = CollisionWithEnemy.dead = CollisionWithEnemy.respawn = InstantDeath.instaDeath = false;
		GameControl.continueButton = GoogleServicesScript.signedIn = false;
		Screen.width = 1920;
		Screen.height = 1080;
		new GameObject ("LeanTouch").AddComponent<LeanTouch> ();
	}

	protected static GameObject Make (string name, float x = 0, float y = 0, string tag = "Untagged", int layer = 0)
	{
		var gameObject = new GameObject (name) { tag = tag, layer = layer };
		gameObject.SetActive (false);
		gameObject.transform.position = new Vector3 (x, y);
		return gameObject;
	}

	protected static GameObject Box (string name, float x, float y, float width, float height, string tag = "Untagged", int layer = 0, bool trigger = false)
	{
		var box = Make (name, x, y, tag, layer);
		var collider = box.AddComponent<BoxCollider2D> ();
		collider.size = new Vector2 (width, height);
		collider.isTrigger = trigger;
		box.SetActive (true);
		return box;
	}

	/// <summary>An inactive enemy: a circle on the Enemy layer with a kinematic body and an animator.</summary>
	protected static GameObject Enemy (string name, float x = 0, float y = 0, string tag = "Enemy")
	{
		var enemy = Make (name, x, y, tag, EnemyLayer);
		enemy.AddComponent<CircleCollider2D> ();
		enemy.AddComponent<Rigidbody2D> ().isKinematic = true;
		enemy.AddComponent<Animator> ();
		return enemy;
	}

	/// <summary>
	/// An inactive player: body, circle and box colliders, animator and the input and collision
	/// states, with standing tested 1 below it against the Solid layer.
	/// </summary>
	protected static GameObject Player (float x = 0, float y = 0)
	{
		var player = Make ("Player", x, y, "Player", PlayerLayer);
		player.AddComponent<Rigidbody2D> ();
		player.AddComponent<CircleCollider2D> ();
		player.AddComponent<BoxCollider2D> ().size = new Vector2 (0.5f, 0.5f);
		player.AddComponent<Animator> ();
		player.AddComponent<InputState> ();
		var state = player.AddComponent<CollisionState> ();
		state.collisionLayer = 1 << SolidLayer;
		state.bottomPosition = new Vector2 (0, -1);
		state.leftPosition = new Vector2 (-1, 0);
		state.rightPosition = new Vector2 (1, 0);
		var enemyState = player.AddComponent<EnemyCollisionState> ();
		enemyState.enemyLayer = 1 << EnemyLayer;
		enemyState.spikeLayer = 1 << SpikeLayer;
		enemyState.trampLayer = 1 << TrampLayer;
		enemyState.feetPosition = new Vector2 (0, -0.5f);
		enemyState.headPosition = new Vector2 (0, 0.5f);
		enemyState.leftPosition = new Vector2 (-0.5f, 0);
		enemyState.rightPosition = new Vector2 (0.5f, 0);
		return player;
	}

	/// <summary>What kills an enemy: a "Bomb" box, or a trigger tagged as a death trigger.</summary>
	protected static GameObject Killer (string tag, float x = 0, float y = 0) => Box (tag, x, y, 1, 1, tag, 0, tag != "Bomb");

	// The inspector's part for a private serialized field.
	protected static void SetSerialized (object script, string field, object value) =>
		script.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (script, value);

	protected static void Touch (float x, float y, int finger = 0)
	{
		Input.touches.RemoveAll (t => t.fingerId == finger);
		Input.touches.Add (new Touch { fingerId = finger, position = new Vector2 (x, y) });
	}
}
