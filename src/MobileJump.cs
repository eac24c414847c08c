/*
 * Performs ground and air jumps from touches in the right third of the screen. The finger handlers
 * track one jump finger, how long it has been held, and whether a jump may start, and Update
 * launches a jump only during the first 0.1 seconds of a hold. The static tripJump is set by
 * touching a Boot trigger and cleared by hits elsewhere; it raises jumpCount from 1 to 3, which
 * allows two air jumps.
 */
using Lean;
using UnityEngine;

public class MobileJump : AbstractBehavior {

	public bool jump;
	public float jumpSpeed = 38f;
	public float jumpDelay = .1f;
	protected float lastJumpTime;
	public int jumpCount = 2;
	protected int jumpsRemaining;
	public float holdTime;
	public bool canJump;
	LeanFinger jumpFinger;

    public static bool tripJump;

	public GameObject dustEffectPrefab;

	public AudioClip jumpSound;
	public float volumeJump = 0.5f;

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

    protected virtual void OnFingerSet(LeanFinger finger)
    {
        // holdTime grows on each OnFingerSet call and resets only on release, so keeping a finger
        // down blocks further jumps once it passes 0.1.
        if (finger.ScreenPosition.x > Screen.width/1.5f && !finger.IsOverGui) { holdTime += Time.deltaTime; canJump = true; jumpFinger = finger; }
    }

    protected virtual void OnFingerUp(LeanFinger finger)
    {
        // Only lifting the finger that started the jump ends it; other fingers leave canJump as it
        // is.
        if (finger != jumpFinger) return;
        holdTime = 0;
        canJump = false;
    }

	void Start() {tripJump = false;}

	protected virtual void Update () {

        if (tripJump) {
            jumpCount = 3;
        }
        if (!tripJump) {
            jumpCount = 1;
        }
		if (collisionState.standing) {                 
			if (canJump && holdTime < .1f) {
				// A ground jump refills the air-jump budget: jumpCount 3 leaves 2 air jumps, and
				// jumpCount 1 leaves 0.
				jumpsRemaining = jumpCount - 1;
				OnJump (); 				
			}
		} else {
			// Air jumps also need jumpDelay seconds since the last jump, so one tap can't use up
			// several jumps over consecutive frames.
			if (canJump && holdTime < .1f && Time.time - lastJumpTime > jumpDelay && jumpsRemaining > 0) {
				OnJump ();
				jumpsRemaining -= 1;
                GameObject effect = Instantiate(dustEffectPrefab);
				effect.transform.position = transform.position;

			}
		}
	}

	protected virtual void OnJump (){
		Vector2 v = rb.velocity;
		lastJumpTime = Time.time;
		rb.velocity = new Vector2 (v.x, jumpSpeed);
		JumpSound ();
	}

    void OnTriggerEnter2D(Collider2D col){
        if (col.tag == "Boot") {
            tripJump = true;
        }
    }

    void JumpSound (){
		AudioSource.PlayClipAtPoint (jumpSound, transform.position, volumeJump);
	}
}
