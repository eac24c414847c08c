using Lean;
using UnityEngine;

/// <summary>
/// Runs left and right on the buttons, or on a touch in the left third of the screen: its left
/// half runs left, the rest right.
/// </summary>
public class Walk : AbstractBehavior {

	public float speed = 10f;
	public bool running;
	public bool left;
	public bool right;

	protected virtual void OnEnable () {
		LeanTouch.OnFingerSet += OnFingerSet;
		LeanTouch.OnFingerUp += OnFingerUp;
	}

	protected virtual void OnDisable () {
		LeanTouch.OnFingerSet -= OnFingerSet;
		LeanTouch.OnFingerUp -= OnFingerUp;
	}

	void OnFingerSet (LeanFinger finger) {
		if (finger.ScreenPosition.x < Screen.width / 3 && !finger.IsOverGui) {
			left = finger.ScreenPosition.x < Screen.width / 6;
			right = !left;
		}
	}

	// Lifting any finger stops a touch run.
	void OnFingerUp (LeanFinger finger) {
		left = false;
		right = false;
	}

	void Update () {
		bool leftDown = inputState.GetButtonValue (inputButtons [0]) || left;
		bool rightDown = inputState.GetButtonValue (inputButtons [1]) || right;
		running = leftDown || rightDown;
		if (running) {
			inputState.direction = rightDown ? Directions.Right : Directions.Left;
		}
		rb.velocity = new Vector2 (running ? speed * (float)inputState.direction : 0, rb.velocity.y);
	}
}
