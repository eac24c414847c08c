/*
 * Makes a mushroom enemy bounce on solid ground and handles its death. FixedUpdate tests a head
 * circle against playerLayer to set isHit, and a foot circle against solidLayer to set isSolid.
 * Update turns isSolid into isBouncing. The next FixedUpdate that sees isBouncing sets the
 * vertical velocity to jumpSpeed. A player collision kills only when isHit is set, while bombs and
 * death triggers kill at once. Every kill path disables all three colliders, stops ShroomWalk and
 * destroys the object after a delay. The player-stomp, bomb and trigger paths each add 100 to
 * ScoreManager.score.
 */
using System.Linq;
using UnityEngine;

public class ShroomHealth : MonoBehaviour
{
    public LayerMask playerLayer;

    public Vector2 head = Vector2.zero;
    public float collisionRadius = 0.82f;
    public bool isHit;

    public LayerMask solidLayer;

    public Vector2 foot = Vector2.zero;
    public float footCollisionRadius = 0.82f;
    public bool isSolid;

    public Color debugCollisionColor = Color.red;
    public Color debugFootCollisionColor = Color.red;

    public float enemyHitPosition = 0.5f;

    public float destroyEnemyTime = 0.6f;
    public float destroyEnemyTimeBomb = 1.2f;

    public float jumpEffectPosition = -3f;

    public GameObject enemyHitOnHead;
    public GameObject jumpEffectPrefab;
    public int effectCount;

    Animator animate;
    Rigidbody2D rb;

    public AudioClip squishSound;
    public AudioClip jumpSound;

    public float squishSoundVolume = 0.5f;
    public float jumpVolume = 0.5f;

    ShroomWalk shroomWalk;

    public bool bouncingOff;
    public bool isBouncing;

    public float jumpSpeed = 30f;

    public CircleCollider2D cc;
    public BoxCollider2D bc;
    public CircleCollider2D cc2;


    void Start()
    {
        animate = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        shroomWalk = GetComponent<ShroomWalk>();
        // cc is the first CircleCollider2D and cc2 the last, the same one when there is only one.
        cc = GetComponent<CircleCollider2D>();
        bc = GetComponent<BoxCollider2D>();
        cc2 = GetComponents<CircleCollider2D>().LastOrDefault();
    }

    void Update()
    {
        if (isSolid)
        {
            // effectCount counts consecutive Update frames with the foot on solid ground and drops
            // to 0 when it leaves.
            effectCount++;
            isBouncing = true;
        }
        else
        {
            effectCount = 0;
            isBouncing = false;
        }
    }

    void FixedUpdate()
    {
        Vector2 pos = head;
        pos.x += transform.position.x;
        pos.y += transform.position.y;
        isHit = Physics2D.OverlapCircle(pos, collisionRadius, playerLayer);

        Vector2 foot2 = foot;
        foot2.x += transform.position.x;
        foot2.y += transform.position.y;
        isSolid = Physics2D.OverlapCircle(foot2, footCollisionRadius, solidLayer);

        // isBouncing comes from the previous Update, so the jump fires on the first physics step
        // after Update saw isSolid set.
        if (isBouncing)
        {
            OnJump();
        }
    }

    void OnJump()
    {
        Vector2 vel = rb.velocity;
        // Only the vertical velocity is replaced: (2, -5) becomes (2, 30) with the default
        // jumpSpeed.
        rb.velocity = new Vector2(vel.x, jumpSpeed);
    }

    void KillEnemy()
    {
        // Going kinematic keeps the corpse from falling once its colliders are off.
        rb.isKinematic = true;
        cc.enabled = false;
        bc.enabled = false;
        cc2.enabled = false;
        isSolid = false;
        shroomWalk.speed = 0f;
        // With jumpSpeed at 0, any OnJump that still runs before destruction sets the vertical
        // velocity to 0 instead of launching the corpse.
        jumpSpeed = 0f;
        isBouncing = false;
        animate.SetTrigger("Death");
        Destroy(gameObject, destroyEnemyTime);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (isHit)
            {
                KillEnemy();
                ScoreManager.score += 100;
            }
        }

        // Unlike KillEnemy, this path leaves jumpSpeed and the body type unchanged, and it uses
        // the Bomb animation trigger and the longer delay.
        if (collision.gameObject.tag == "Bomb")
        {
            cc.enabled = false;
            bc.enabled = false;
            cc2.enabled = false;
            isSolid = false;
            gameObject.tag = "NotEnemy";
            gameObject.layer = 20;
            shroomWalk.speed = 0f;
            ScoreManager.score += 100;
            animate.SetTrigger("isBomb");
            Destroy(gameObject, destroyEnemyTimeBomb);
        }

        // Each landing on a Solid-tagged object plays the jump sound and spawns the effect
        // jumpEffectPosition below the centre, 3 units down by default.
        if (collision.gameObject.tag == "Solid")
        {
            JumpSound();
            EnemyJumpEffect();
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Runs the same steps as the bomb branch.
        if (col.tag == "EnemyDeathTrigger" || col.tag == "NotPlayer")
        {
            cc.enabled = false;
            bc.enabled = false;
            cc2.enabled = false;
            isSolid = false;
            gameObject.tag = "NotEnemy";
            gameObject.layer = 20;
            shroomWalk.speed = 0f;
            ScoreManager.score += 100;
            animate.SetTrigger("isBomb");
            Destroy(gameObject, destroyEnemyTimeBomb);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = debugCollisionColor;
        Vector2 pos = head;
        pos.x += transform.position.x;
        pos.y += transform.position.y;
        Gizmos.DrawWireSphere(pos, collisionRadius);

        Gizmos.color = debugFootCollisionColor;
        Vector2 foot2 = foot;
        foot2.x += transform.position.x;
        foot2.y += transform.position.y;
        Gizmos.DrawWireSphere(foot2, footCollisionRadius);
    }

    void EnemyHitEffect()
    {
        GameObject hitPrefab = Instantiate(enemyHitOnHead);
        Vector3 pos = transform.position;
        pos.y += enemyHitPosition;
        hitPrefab.transform.position = pos;
        hitPrefab.transform.localScale = transform.localScale;
    }

    void SquishSound()
    {
        AudioSource.PlayClipAtPoint(squishSound, transform.position, squishSoundVolume);
    }

    void EnemyJumpEffect()
    {
        GameObject jumpPrefab = Instantiate(jumpEffectPrefab);
        Vector3 pos = transform.position;
        pos.y += jumpEffectPosition;
        jumpPrefab.transform.position = pos;
        // Copying the scale mirrors the dust effect when the mushroom is flipped.
        jumpPrefab.transform.localScale = transform.localScale;
    }

    void JumpSound()
    {
        // PlayClipAtPoint plays through a temporary source, so the sound is not tied to this
        // object's lifetime.
        AudioSource.PlayClipAtPoint(jumpSound, transform.position, jumpVolume);
    }
}
