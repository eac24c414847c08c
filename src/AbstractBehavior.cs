using UnityEngine;

/// <summary>
/// Base of the player's scripts: the input buttons it reads, the scripts it switches off while it
/// acts, and the player's input, body and collision state.
/// </summary>
public abstract class AbstractBehavior : MonoBehaviour {

	public Buttons[] inputButtons;
	public MonoBehaviour[] disableScripts = new MonoBehaviour[0];

	protected InputState inputState;
	protected Rigidbody2D rb;
	protected CollisionState collisionState;
	protected EnemyCollisionState enemyCollisionState;

	protected virtual void Awake () {
		inputState = GetComponent<InputState> ();
		rb = GetComponent<Rigidbody2D> ();
		collisionState = GetComponent<CollisionState> ();
		enemyCollisionState = GetComponent<EnemyCollisionState> ();
	}

	protected virtual void ToggleScripts (bool value) {
		foreach (var script in disableScripts) {
			script.enabled = value;
		}
	}
}
