/*
 * Handles the player's contact with enemies, spikes, plants, trampolines, bouncing blocks and the
 * death trigger, turning each contact into a velocity change, a hurt state, diamond loss or death.
 * Touches in the right third of the screen set the jump flag, which raises stomp and block
 * bounces. A damaging contact sets isHit, plays effects and calls DamageManagement, which sprays
 * diamonds while any remain, and otherwise flags respawn or runs the death sequence once
 * LivesManager.lives is 0. Update calls ToggleScripts(true) after landing or after playerOK
 * seconds, and keeps noDiamonds in step with the shared DiamondCount.diamonds.
 */
using System;
using System.Linq;
using Lean;
using UnityEngine;

public class CollisionWithEnemy : AbstractBehavior
{

#region Public variables

    public AudioClip deathSound;

	/// <summary>
	/// Nothing in this class assigns it, so it keeps its default of 0 and a trampoline bounce has
	/// no horizontal speed.
	/// </summary>
	private float trampHitBounceX;

    public GameObject playerHitEffect;
    public GameObject diamondSprayer;

    public float deathSoundVolume = 0.5f;
    public float jumpSpeed = 30f;
    public float extraJumpSpeed = 45f;
    public float extraBounceSpeed = 70f;
    public float spikeHitBounceY = 20f;
    public float spikeHitBounceX = -10f;
    public float headHitBounceY = 10f;     
    public float trampHitBounceY = 100f;
    public float bouncingBlockHitBounceY = 35f;
    public float hitRightSpeedX = -10f;
    public float hitLeftSpeedX = 10f;
    public float hitJumpSpeedY = 20f;
    public float hitEffectPositionRight = -3f;
    public float spawnSpray = 1f;
    public AudioClip[] hurtClips;
    public float hurtSoundVolume = 0.5f;
    /// <summary>
    /// Seconds since the last diamond spray; DiamondSpray only fires once this reaches spawnSpray.
    /// </summary>
    public float sprayTimer;
    /// <summary>
    /// Seconds after the latest side hit before Update calls ToggleScripts(true) and clears the
    /// hurt and bounce animation flags.
    /// </summary>
    public float  playerOK = 1.5f;
    public bool noDiamonds;

    /// <summary>
    /// Static, so it is shared by every instance; DamageManagement sets it while lives remain, and
    /// both death paths clear it.
    /// </summary>
    public static bool respawn;
    public static bool dead;

    public bool hurtAnimation;
    public bool bounceAnimation;
    public bool deadAnimation;
    public bool jump;
    public bool isHit;

    public float timer;       
    public float hurtTimer;
    public CircleCollider2D cc;
    public CircleCollider2D cc2;
    public BoxCollider2D bc;

    #endregion

    private Equip equip;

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
        // Screen.width / 1.5f is two thirds of the width, so only touches in the right third
        // count; on a 1920-pixel-wide screen that means x above 1280.
        if (finger.ScreenPosition.x > Screen.width / 1.5f && !finger.IsOverGui) { jump = true; }
    }

    public void OnFingerUp(LeanFinger finger)
    {
        // Any finger lifting clears jump, even one that did not set it.
        jump = false;      
    }

    void Start () {
        dead = false;
        bc = GetComponent<BoxCollider2D> ();
        cc = GetComponent<CircleCollider2D> ();
        // cc takes the first CircleCollider2D and cc2 the last; with a single circle collider both
        // refer to the same one.
        cc2 = GetComponents<CircleCollider2D> ().LastOrDefault ();
        equip = GetComponent<Equip> ();
    }

    void Update () {
        timer += Time.deltaTime;
        hurtTimer += Time.deltaTime;
        sprayTimer += Time.deltaTime;
        // Landing without a side hit ends the hurt state straight away, without waiting for
        // hurtTimer.
        if (collisionState.standing && !enemyCollisionState.hitPlayerRightSide && !enemyCollisionState.hitPlayerLeftSide) {
            ToggleScripts (true);
            hurtAnimation = false;
            bounceAnimation = false;
        }
        if (hurtTimer > playerOK){
            ToggleScripts (true);
            hurtAnimation = false;
            bounceAnimation = false; 
        }
        // While a side hit stays flagged, hurtTimer keeps going back to 0, so the playerOK timeout
        // counts from the last frame of side contact.
        if(enemyCollisionState.hitPlayerRightSide || enemyCollisionState.hitPlayerLeftSide){
            hurtTimer = 0f;
        }
        // noDiamonds is refreshed only here, so DamageManagement sees the count as of the last
        // Update, not a change made earlier in the same frame.
        if (DiamondCount.diamonds == 0) {
            noDiamonds = true;
        }
        if (DiamondCount.diamonds > 0) {
            noDiamonds = false;
        }
    }

    void OnCollisionEnter2D(Collision2D collision){

        if(collision.gameObject.tag == "Enemy"){
            // A stomp first sets the vertical speed to jumpSpeed, then overwrites it with
            // extraJumpSpeed if the jump touch is held; horizontal speed is kept.
            if (enemyCollisionState.hitPlayerFeet){
                bounceAnimation = true;
                Vector2 v = rb.velocity;
                rb.velocity = new Vector2 (v.x, jumpSpeed);
                if (enemyCollisionState.hitPlayerFeet && jump) { 
                    bounceAnimation = true;
                    v = rb.velocity;
                    rb.velocity = new Vector2 (v.x, extraJumpSpeed);       
                }
            }            
            // The head, right and left checks are separate ifs, so when several flags are set
            // together each one runs: DamageManagement runs once per branch and the last velocity
            // assigned wins.
            if (enemyCollisionState.hitPlayerHead) {
                equip.hitWithBomb = true;
                timer = 0;
                // isHit is set before the PlayerHit call because that method and DamageManagement
                // do nothing unless it is true.
                isHit = true;
                PlayerHitHead ();
                PlayHurtSound ();
                rb.velocity = new Vector2 (spikeHitBounceX, headHitBounceY);
                DamageManagement ();                
            }
            if (enemyCollisionState.hitPlayerRightSide) {
                equip.hitWithBomb = true;
                timer = 0;
                isHit = true;
                PlayerHitRightSide ();
                PlayHurtSound ();
                rb.velocity = new Vector2 (hitRightSpeedX, hitJumpSpeedY);
                DamageManagement ();
            }
            if (enemyCollisionState.hitPlayerLeftSide) {
                equip.hitWithBomb = true;
                timer = 0;
                isHit = true;
                PlayerHitLeftSide ();
                PlayHurtSound ();
                rb.velocity = new Vector2 (hitLeftSpeedX, hitJumpSpeedY);
                DamageManagement ();
            }
        }
		if (collision.gameObject.tag == "Tramp" && enemyCollisionState.hitTramp) {			
			rb.velocity = new Vector2 (trampHitBounceX, trampHitBounceY);
		}
		if (collision.gameObject.tag == "BouncingBlock") {
			if (enemyCollisionState.hitTramp) {
				Vector2 v = rb.velocity;					
				rb.velocity = new Vector2 (v.x, bouncingBlockHitBounceY);					
			}
			// Same override as the stomp: a held jump replaces bouncingBlockHitBounceY with
			// extraBounceSpeed.
			if (enemyCollisionState.hitTramp && jump){
                bounceAnimation = true;
                Vector2 v = rb.velocity;
				rb.velocity = new Vector2(v.x, extraBounceSpeed);
			}
		}
        if (collision.gameObject.tag == "Spike") {
            // A head contact with a spike is treated as a foot contact, using PlayerHitFeet and
            // the spike bounce rather than the head-hit bounce.
            if (enemyCollisionState.hitPlayerHead) {
                equip.hitWithBomb = true;
                timer = 0;
                isHit = true;
                PlayerHitFeet ();
                PlayHurtSound ();
                rb.velocity = new Vector2 (spikeHitBounceX, spikeHitBounceY);
                DamageManagement ();
            }
            if (enemyCollisionState.hitSpike) {
                equip.hitWithBomb = true;
                timer = 0;
                isHit = true;
                PlayerHitFeet ();
                PlayHurtSound ();
                rb.velocity = new Vector2 (spikeHitBounceX, spikeHitBounceY);
                DamageManagement ();
            }
            if (enemyCollisionState.hitPlayerRightSide) {
                    equip.hitWithBomb = true;
                    timer = 0;
                    isHit = true;
                    PlayerHitRightSide ();
                    PlayHurtSound ();
                    rb.velocity = new Vector2 (hitRightSpeedX, hitJumpSpeedY);
                    DamageManagement ();
            }
            if (enemyCollisionState.hitPlayerLeftSide) {
                    equip.hitWithBomb = true;
                    timer = 0;
                    isHit = true;
                    PlayerHitLeftSide ();
                    PlayHurtSound ();
                    rb.velocity = new Vector2 (hitLeftSpeedX, hitJumpSpeedY);
                    DamageManagement ();
            }
        }
		// Plants get exactly the same handling as spikes.
		if (collision.gameObject.tag == "EnemyPlant") {
			if (enemyCollisionState.hitPlayerHead) {
				equip.hitWithBomb = true;
				timer = 0;
				isHit = true;
				PlayerHitFeet ();
				PlayHurtSound ();
				rb.velocity = new Vector2 (spikeHitBounceX, spikeHitBounceY);
				DamageManagement ();
			}
			if (enemyCollisionState.hitSpike) {
				equip.hitWithBomb = true;
				timer = 0;
				isHit = true;
				PlayerHitFeet ();
				PlayHurtSound ();
				rb.velocity = new Vector2 (spikeHitBounceX, spikeHitBounceY);
				DamageManagement ();
			}
			if (enemyCollisionState.hitPlayerRightSide) {
				equip.hitWithBomb = true;
				timer = 0;
				isHit = true;
				PlayerHitRightSide ();
				PlayHurtSound ();
				rb.velocity = new Vector2 (hitRightSpeedX, hitJumpSpeedY);
				DamageManagement ();
			}
			if (enemyCollisionState.hitPlayerLeftSide) {
				equip.hitWithBomb = true;
				timer = 0;
				isHit = true;
				PlayerHitLeftSide ();
				PlayHurtSound ();
				rb.velocity = new Vector2 (hitLeftSpeedX, hitJumpSpeedY);
				DamageManagement ();
			}
		}
    }

    /// <summary>
    /// Leaving a hazard after a hit clears all diamonds and extra-life progress. The spray
    /// already happened on enter, so the next hit finds noDiamonds true.
    /// </summary>
    void OnCollisionExit2D(Collision2D collision){
        // The isHit gate means leaving an enemy after only a stomp keeps the diamonds.
        if (collision.gameObject.tag == "Enemy" && isHit){
            isHit = false;
            DiamondCount.diamonds = 0;
			ExtraLife.extraLifeDiamonds = 0;
        }
        if (collision.gameObject.tag == "Spike" && isHit){
            isHit = false;
            DiamondCount.diamonds = 0;
			ExtraLife.extraLifeDiamonds = 0;
        }
		if (collision.gameObject.tag == "EnemyPlant" && isHit) {
			isHit = false;
			DiamondCount.diamonds = 0;
			ExtraLife.extraLifeDiamonds = 0;
		}
    }

    void OnTriggerEnter2D(Collider2D col){
     
        // With no lives left, the trigger runs the same death sequence as DamageManagement and
        // also clears diamonds and extra-life progress.
        if (col.tag == "PlayerDeathTrigger" && LivesManager.lives == 0){
            
            dead = true;
            MobileJump.tripJump = false;
            DiamondCount.diamonds = 0;
            ExtraLife.extraLifeDiamonds = 0;
            equip.hitWithBomb = true;

            // Turning off these colliders and making the body kinematic stops physics from moving
            // the player during the death animation.
            cc.enabled = false;
            cc2.enabled = false;
            bc.enabled = false;

            respawn = false;
            enemyCollisionState.enabled = false;

            ToggleScripts(false);
            rb.isKinematic = true;
            deadAnimation = true;
            isHit = false;       
        }
        // This runs for every death-trigger touch, including the lives-zero case above; with lives
        // left, nothing else in this class reacts to the trigger.
        if (col.tag == "PlayerDeathTrigger"){
            MobileJump.tripJump = false;
            equip.hitWithBomb = true;
        }
    }

    /// <summary>
    /// Side hits call ToggleScripts(false) and spawn a hit effect; PlayerHitHead does neither, and
    /// PlayerHitFeet only calls ToggleScripts(false).
    /// </summary>
    void PlayerHitRightSide(){
        if (isHit) {
            MobileJump.tripJump = false;
            ToggleScripts(false);
            HitEffect();
            hurtAnimation = true;
        }

    }
    void PlayerHitLeftSide(){
        if (isHit) {
            MobileJump.tripJump = false;
            ToggleScripts(false);
            HitEffect();
            hurtAnimation = true;
        }
    }
    void PlayerHitHead(){
        if (isHit) {
            MobileJump.tripJump = false;
            hurtAnimation = true;
        }
    }
    void PlayerHitFeet(){
        if (isHit) {
            MobileJump.tripJump = false;
            ToggleScripts(false);
            hurtAnimation = true;
        }
    }

    /// <summary>
    /// The spray and the respawn-or-death choice both read noDiamonds, so a hit while diamonds
    /// remain only sprays; respawn or death needs a later hit after the count reaches 0. If lives
    /// is below 0, neither branch runs.
    /// </summary>
    void DamageManagement(){
        if (isHit) {
            if (!noDiamonds) {
                DiamondSpray ();
            }
            if (noDiamonds && LivesManager.lives > 0) {
                respawn = true;
            } else if (noDiamonds && LivesManager.lives == 0) {
                dead = true;
                MobileJump.tripJump = false;
                cc.enabled = false;
                cc2.enabled = false;
                bc.enabled = false;
                respawn = false;
                enemyCollisionState.enabled = false;
                ToggleScripts (false);
                rb.isKinematic = true;
                deadAnimation = true;
                isHit = false;
			}
		}
    }

    void HitEffect(){
        GameObject effect = Instantiate (playerHitEffect);
        Vector3 effectPosition = transform.position;
        // The offset is added on x whichever side was hit, so with the default -3 the effect
        // appears 3 units left of the player; localScale is copied so a flipped player also flips
        // the effect.
        effectPosition.x += hitEffectPositionRight;
        effect.transform.position = effectPosition;
        effect.transform.localScale = transform.localScale;
    }

    void PlayHurtSound(){   
        // Random.Range with int bounds leaves out the upper bound, giving 0 to Length-1; hurtClips
        // needs at least one clip or the lookup throws.
        int index = UnityEngine.Random.Range (0, hurtClips.Length);
        AudioSource.PlayClipAtPoint (hurtClips [index], transform.position, hurtSoundVolume); 
    }

    void DiamondSpray(){
        // Limits sprays to one per spawnSpray seconds, and hits in between drop nothing.
        // sprayTimer starts at 0, so with the default of 1 a hit in the scene's first second
        // sprays nothing.
        if (sprayTimer >= spawnSpray) {
            Instantiate (diamondSprayer, transform.position, Quaternion.identity);		
            sprayTimer = 0;
        }
    }

    public void DeathSound(){
        // PlayClipAtPoint plays through its own temporary source, so the clip keeps playing even
        // if this object is disabled.
        AudioSource.PlayClipAtPoint(deathSound, transform.position, deathSoundVolume );
    }
}
