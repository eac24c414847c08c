/*
 * Lets a ground enemy be stomped, bombed or killed by death triggers. FixedUpdate sets isHit each
 * physics step from a circle at the head offset, and OnCollisionEnter2D reads that flag, so a
 * touch from the player kills only if the player overlapped the head on the last step. Every kill
 * path disables the circle collider, zeroes the FollowPlayer speeds, fires the Dead trigger and
 * destroys the object after a delay. The player-stomp, bomb and trigger paths each add 100 to
 * ScoreManager.score.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    Animator animate;
    FollowPlayer wormWalk;
    public LayerMask playerLayer;

    public Vector2 head = Vector2.zero;
    public float collisionRadius = 0.82f;
    public bool isHit;

    public Color debugCollisionColor = Color.red;

    Rigidbody2D rb;

    public float destroyEnemyTime = 0.6f;
    public float destroyEnemyTimeBomb = 1.2f;

    public AudioClip squishSound;
    public float squishSoundVolume = 0.5f;

    public float enemyHitPosition = 0.5f;

    public GameObject enemyHitOnHead;

    CircleCollider2D cc;

    /// <summary>
    /// Expects an Animator, Rigidbody2D, FollowPlayer and CircleCollider2D on the same object,
    /// because the kill paths use all four.
    /// </summary>
    void Start()
    {
        animate = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        wormWalk = GetComponent<FollowPlayer>();
        cc = GetComponent<CircleCollider2D>();
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        // head is an offset from the object's position: head (0, 0.5) on an enemy at (3, 2) tests
        // a circle centred at (3, 2.5).
        Vector2 pos = head;
        pos.x += transform.position.x;
        pos.y += transform.position.y;
        isHit = Physics2D.OverlapCircle(pos, collisionRadius, playerLayer);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = debugCollisionColor;
        Vector2 pos = head;
        pos.x += transform.position.x;
        pos.y += transform.position.y;
        Gizmos.DrawWireSphere(pos, collisionRadius);
    }

    void KillEnemy()
    {
        cc.enabled = false;
        // All three speeds are zeroed because FollowPlayer.Update sets speed from posSpeed or
        // negSpeed every frame, which would overwrite a zeroed speed alone.
        wormWalk.speed = wormWalk.posSpeed = wormWalk.negSpeed = 0f;
        animate.SetTrigger("Dead");
        // A non-kinematic body lets physics move the corpse during the destroy delay.
        rb.isKinematic = false;
        Destroy(gameObject, destroyEnemyTime);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // A player touch that does not overlap the head circle leaves the enemy alive.
            if (isHit)
            {
                KillEnemy();
                ScoreManager.score += 100;
            }
        }

        if (collision.gameObject.tag == "Bomb")
        {
            // Unlike KillEnemy, this path also retags the object, moves it to layer 20 and waits
            // the longer destroyEnemyTimeBomb before destroying it.
            cc.enabled = false;
            gameObject.tag = "NotEnemy";
            gameObject.layer = 20;
            wormWalk.speed = wormWalk.posSpeed = wormWalk.negSpeed = 0f;
            ScoreManager.score += 100;
            animate.SetTrigger("Dead");
            Destroy(gameObject, destroyEnemyTimeBomb);
        }

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Runs the same steps as the bomb branch.
        if (col.tag == "EnemyDeathTrigger" || col.tag == "NotPlayer")
        {
            cc.enabled = false;
            gameObject.tag = "NotEnemy";
            gameObject.layer = 20;
            wormWalk.speed = wormWalk.posSpeed = wormWalk.negSpeed = 0f;
            ScoreManager.score += 100;
            animate.SetTrigger("Dead");
            Destroy(gameObject, destroyEnemyTimeBomb);
        }
    }

    void EnemyHitEffect()
    {
        GameObject hitPrefab = Instantiate(enemyHitOnHead);
        Vector3 pos = transform.position;
        pos.y += enemyHitPosition;
        hitPrefab.transform.position = pos;
        // Copying the scale makes the effect mirror when the enemy is flipped with a negative x
        // scale.
        hitPrefab.transform.localScale = transform.localScale;
    }

    void SquishSound()
    {
        // PlayClipAtPoint uses its own temporary source, so the sound keeps playing after this
        // object is destroyed.
        AudioSource.PlayClipAtPoint(squishSound, transform.position, squishSoundVolume);
    }
}
