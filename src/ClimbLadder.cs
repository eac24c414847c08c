/*
 * Moves the object up or down while it overlaps a trigger tagged "Ladder", driven by either the
 * input buttons or touches. The trigger callbacks set isLadder and usingLadder, and the touch
 * callbacks turn touches into the mobileUp and mobileDown flags. Each frame, Update reads those
 * flags, switches off the other behaviours and makes the rigidbody kinematic while climbing, then
 * translates the transform directly. Duck reads isLadder and Shrink reads isClimbing.
 */
using UnityEngine;

public class ClimbLadder : AbstractBehavior {
	
	public bool isLadder;
	public bool isClimbing;

	public AudioClip climbingSound;

	public bool usingLadder;
	public bool mobileDown;
	public bool mobileUp;

	public float speed = 5f;
	public float smooth = 2f;

	public float volumeClimbing = 0.2f;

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

	public void OnFingerSet(Lean.LeanFinger finger) {
		if (!finger.IsOverGui && usingLadder) {
			// The touch is judged against half the screen height, using integer division, so 1080
			// gives 540. A touch exactly on that line sets neither direction.
			if (finger.ScreenPosition.y > Screen.height / 2) {
				mobileDown = false;
				mobileUp = true;
			} else if (finger.ScreenPosition.y < Screen.height / 2) {
				mobileUp = false;
				mobileDown = true;
			}

			if (finger.IsOverGui) {
				mobileDown = false;
				mobileUp = false;
			}
		}
	}

	protected virtual void OnFingerUp(Lean.LeanFinger finger) {
		mobileDown = false;
		mobileUp = false;
	}

	// Use this for initialization
	void Start () {
		isClimbing = false;
		isLadder = false;
		mobileUp = false;
		mobileDown = false;
		usingLadder = false;
	}
	
	// Update is called once per frame
	void Update () {
		// This runs every frame while off a ladder, so leaving the trigger gives control back to
		// the other scripts and to physics.
		if (!isLadder)
		{
			ToggleScripts(true);
			rb.isKinematic = false;
			isClimbing = false;
		}

		// Index 0 of inputButtons is climbing down and index 1 is climbing up.
		bool downIsPressed = inputState.GetButtonValue(inputButtons[0]);
		bool upIsPressed = inputState.GetButtonValue(inputButtons[1]);

		// While standing, downward climbing from both the button and touch is cancelled.
		if (collisionState.standing)
		{
			downIsPressed = false;
			mobileDown = false;
		}

		// The body is kinematic so gravity does not fight the translation. With speed 5 and a
		// deltaTime of 0.02, the object moves 0.1 units per frame. If up and down are both held,
		// the two moves cancel out but isClimbing stays true.
		if (isLadder && upIsPressed) 
		{
			ToggleScripts(false);
			rb.isKinematic = true;
			
			transform.Translate (Vector2.up * Time.deltaTime * speed);
			
			isClimbing = true;
		}

		if (isLadder && downIsPressed)
		{
			ToggleScripts(false);
			rb.isKinematic = true;
			
			transform.Translate (Vector2.down * Time.deltaTime * speed);
			
			isClimbing = true;
		}

		// isClimbing is cleared only when no button and no touch direction is active.
		if (!downIsPressed && !upIsPressed && !mobileUp && !mobileDown) {
			isClimbing = false;
		}

		if (isLadder && mobileUp) {
			ToggleScripts(false);
			rb.isKinematic = true;
			
			transform.Translate (Vector2.up * Time.deltaTime * speed);
			
			isClimbing = true;
		}
		
		if (isLadder && mobileDown)
		{
			ToggleScripts(false);
			rb.isKinematic = true;
			
			transform.Translate (Vector2.down * Time.deltaTime * speed);

			isClimbing = true;
		}

	}

	private void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Ladder")
		{
			usingLadder = true;
			isLadder = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Ladder")
		{
			usingLadder = false;
			isLadder = false;
		}
	}

	private void ClimbSound ()
	{
		AudioSource.PlayClipAtPoint (climbingSound, gameObject.transform.position, volumeClimbing);
	}
}
