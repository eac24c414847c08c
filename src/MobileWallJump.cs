/*
 * Launches the player off a wall when a right-third touch arrives while the player is touching a
 * wall in the air with no direction held. The jump reverses inputState.direction, sets the
 * velocity away from the wall and calls ToggleScripts(false). After resetDelay seconds, Update
 * calls ToggleScripts(true), clears jumpingOffWall and plays the wall-jump sound.
 */
using Lean;
using UnityEngine;

public class MobileWallJump : AbstractBehavior {

	public bool jumpingOffWall;
	public Vector2 jumpVelocity = new Vector2(20f, 38f);
	public float resetDelay = .2f ;
	public float timeElapsed;
	public GameObject wallJumpSmokeEffect;

	public float wallJumpEffectPosition = .5f;
	public AudioClip wallJumpSound;
	public float volumeWallJump = 1f;


	public bool canJump;

	private Walk walk;

    protected virtual void OnEnable()
    {
        // Hook into the OnFingerSet event
        LeanTouch.OnFingerSet += OnFingerSet;

        LeanTouch.OnFingerUp += OnFingerUp;
    }

    protected virtual void OnDisable()
    {
        // Unhook the OnFingerSet event
        LeanTouch.OnFingerSet -= OnFingerSet;

        LeanTouch.OnFingerUp -= OnFingerUp;
    }

    public void OnFingerSet(LeanFinger finger)
    {
        if (finger.ScreenPosition.x > Screen.width/1.5f && !finger.IsOverGui) {canJump = true;} 
    }

    public void OnFingerUp(LeanFinger finger)
    {
        canJump = false;
    }

	void Start() {

		walk = GetComponent<Walk>();
	}

	void Update () {
		if (collisionState.onWall && !collisionState.standing) {			
			bool leftDown = inputState.GetButtonValue (inputButtons [0]);
			bool rightDown = inputState.GetButtonValue (inputButtons [1]);
			if (canJump && !jumpingOffWall && !leftDown && !rightDown && !walk.right && !walk.left) {
				inputState.direction = inputState.direction == Directions.Right ? Directions.Left : Directions.Right;
				// The x speed takes its sign from the integer value of the new direction.
				rb.velocity = new Vector2 (jumpVelocity.x * (int)inputState.direction, jumpVelocity.y);
				ToggleScripts (false);
				jumpingOffWall = true;
			}
			// This runs every frame while the player is still on the wall with the touch held, so
			// one wall jump can spawn several smoke effects.
			if (jumpingOffWall && canJump) { 
				GameObject effect = Instantiate (wallJumpSmokeEffect);
				Vector3 effectPosition = transform.position;
				effectPosition.y += wallJumpEffectPosition;
				effect.transform.position = effectPosition;
				effect.transform.localScale = transform.localScale;
			}
		}
		if (jumpingOffWall) {
			timeElapsed += Time.deltaTime;
			// The sound plays when the lockout ends, not at takeoff; with the default resetDelay
			// that is about 0.2 seconds after launch.
			if (timeElapsed > resetDelay) {
				WallJumpSound ();
				ToggleScripts (true);
				jumpingOffWall = false;
				timeElapsed = 0;
			}
		}
	}

	void WallJumpSound() {
		AudioSource.PlayClipAtPoint (wallJumpSound, transform.position, volumeWallJump);
	}
}
