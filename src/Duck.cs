/*
 * Crouches the character, using the down button or a touch in the middle horizontal band of the
 * lower half of the screen. While ducking, Update turns off collisionState, the other behaviours
 * and both colliders. Otherwise it turns them all back on every frame. It reads Walk and
 * ClimbLadder state, which Awake fetches.
 */
using UnityEngine;

public class Duck : AbstractBehavior {

	public bool ducking;

	private BoxCollider2D boxCollider;
	private CircleCollider2D circleCollider;
	private Walk walk;
	private ClimbLadder climbLadder;

	public AudioClip duckingSound;

	public bool mobileDuck;

	public float volumeDucking = 0.4f;

	public float accelerationSlidePosZ = 0.08f;

	protected virtual void OnEnable()
	{
		Lean.LeanTouch.OnFingerSet += OnFingerSet;
		Lean.LeanTouch.OnFingerUp  += OnFingerUp;
	}

	protected virtual void OnDisable()
	{
		Lean.LeanTouch.OnFingerSet -= OnFingerSet;
		Lean.LeanTouch.OnFingerUp  -= OnFingerUp;
	}

	protected virtual void OnFingerSet(Lean.LeanFinger finger) {
		// With a width of 1200, x must lie between 400 and 800, and y must be below half the
		// height.
		if (finger.ScreenPosition.x < Screen.width / 1.5f && finger.ScreenPosition.x > Screen.width / 3 && finger.ScreenPosition.y < Screen.height/2)
		{
			if (!finger.IsOverGui)
			{
				mobileDuck = true;
			}

			if (finger.IsOverGui)
			{
				mobileDuck = false;
			}			
		}
	}

	protected virtual void OnFingerUp(Lean.LeanFinger finger) {
		mobileDuck = false;
	}

	protected override void Awake () {
		base.Awake ();
		circleCollider = GetComponent<CircleCollider2D>();
		boxCollider = GetComponent<BoxCollider2D>();
		walk = GetComponent<Walk>();
		climbLadder = GetComponent<ClimbLadder>();
	}

	// Update is called once per frame
	void Update () {
		bool downIsPressed = inputState.GetButtonValue(inputButtons[0]);

		// The && binds tighter than ||, so the down button ducks on its own. Only the touch path
		// needs the character to be not running, standing and off a ladder.
		if (downIsPressed || mobileDuck && !walk.running && collisionState.standing && !climbLadder.isLadder)
		{	
			collisionState.enabled = false;
			ToggleScripts(false);
			boxCollider.enabled = false;
			circleCollider.enabled = false;
			ducking = true;
		}

		else
		{
			collisionState.enabled = true;
			ducking = false;
			circleCollider.enabled = true;
			ToggleScripts(true);
			boxCollider.enabled = true;
		}
	}

	void DuckingSound ()
	{
		AudioSource.PlayClipAtPoint (duckingSound, gameObject.transform.position, volumeDucking);
	}
}
