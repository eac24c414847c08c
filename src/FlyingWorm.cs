/*
 * Flies a worm at the player once the player comes within playerRange. After touching the player
 * it retreats toward moveAwayPoint and charges back after charge seconds. Update handles the
 * movement. FixedUpdate sets isHit from a head circle on healthLayer, and OnCollisionEnter2D reads
 * it to decide whether the player's contact kills the worm. Bombs and triggers tagged
 * EnemyDeathTrigger or NotPlayer kill it at once. The player-stomp, bomb and trigger paths each
 * zero speed, disable the circle collider, retag and relayer the object, add 100 to
 * ScoreManager.score and destroy it after a delay.
 */
using UnityEngine;

public class FlyingWorm : MonoBehaviour
{
    public float speed = 4f;
    public float charge = 2f;

    private Animator animate;

    public Transform player;
    public Transform moveAwayPoint;

    public bool attack = false;
    public bool flyAway = false;

    public float attackTimer = 0f;

    public LayerMask playerLayer;
    public float playerRange; 
    public bool playerInRange;

    public bool startAttack = false;

    public Color debugCollisionColor = Color.white;

    public LayerMask healthLayer;
    public Vector2 head = Vector2.zero;
    public float collisionRadius = 0.82f;
    public bool isHit;

    public Color debugHealthCollisionColor = Color.red;

    public float destroyEnemyTime = 0.6f;
    public float destroyEnemyTimeBomb = 0.9f;

    public float enemyHitPosition = 0.5f;

    public GameObject enemyHitOnHead;

    public AudioClip squishSound;
    public float squishSoundVolume = 0.5f;

    CircleCollider2D cc;

    // Use this for initialization
    void Start()
    {
        animate = GetComponent<Animator>();
        cc = GetComponent<CircleCollider2D>();
        flyAway = false;
    }

    // Update is called once per frame
    void Update()
    {
        playerInRange = Physics2D.OverlapCircle(transform.position, playerRange, playerLayer);

        // startAttack latches. Leaving the range does not clear it; only a collision with the
        // player does.
        if (playerInRange)
        {
            startAttack = true;
        }

        if (startAttack)
        {
            // When startAttack and attack are both true, this call and the one in the attack
            // branch together move the worm up to 2 × speed × deltaTime per frame.
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
        }

        // The timer runs every frame in every state and is reset only on player contact, so it
        // measures time since the last hit.
        attackTimer += Time.deltaTime;

        if (attack)
        {
            flyAway = false;

            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
        }

        else if (flyAway)
        {
            attack = false;

            transform.position = Vector3.MoveTowards(transform.position, moveAwayPoint.transform.position, speed * Time.deltaTime);
        }

        // With charge 2, the worm retreats for 2 seconds after contact and then attacks. attack
        // stays true until the next player collision switches it back to flyAway.
        if (flyAway && attackTimer >= charge)
        {
            flyAway = false;
            attack = true;
        }
    }

    void FixedUpdate()
    {
        Vector2 pos = head;
        pos.x += transform.position.x;
        pos.y += transform.position.y;
        isHit = Physics2D.OverlapCircle(pos, collisionRadius, healthLayer);
    }

    void KillEnemy()
    {
        animate.SetTrigger("Dead");
        speed = 0f;
        cc.enabled = false;
        gameObject.tag = "NotEnemy";
        gameObject.layer = 20;
        Destroy(gameObject, destroyEnemyTime);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            startAttack = false;
            // A zero radius shrinks the range check to the worm's centre, so startAttack is re-set
            // only if a player collider covers that point.
            playerRange = 0f;

            attack = false;
            flyAway = true;
            attackTimer = 0f;

            // The retreat state above is set first, so it applies whether or not this contact
            // kills the worm.
            if (isHit)
            {
                KillEnemy();
                ScoreManager.score += 100;
            }
        }

        if (collision.gameObject.tag == "Bomb")
        {
            // The bomb and trigger deaths play the squish sound here. The stomp path through
            // KillEnemy does not.
            SquishSound();
            cc.enabled = false;
            gameObject.tag = "NotEnemy";
            gameObject.layer = 20;
            speed = 0f;
            ScoreManager.score += 100;
            animate.SetTrigger("Dead");
            Destroy(gameObject, destroyEnemyTimeBomb);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "EnemyDeathTrigger" || col.tag == "NotPlayer")
        {
            SquishSound();
            cc.enabled = false;
            gameObject.tag = "NotEnemy";
            gameObject.layer = 20;
            speed = 0f;
            ScoreManager.score += 100;
            animate.SetTrigger("Dead");
            Destroy(gameObject, destroyEnemyTimeBomb);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = debugHealthCollisionColor;
        Vector2 pos = head;
        pos.x += transform.position.x;
        pos.y += transform.position.y;
        Gizmos.DrawWireSphere(pos, collisionRadius);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = debugCollisionColor;
        // Draws the detection radius only while the object is selected, apart from the
        // always-drawn head circle.
        Gizmos.DrawWireSphere(transform.position, playerRange);
    }

    void EnemyHitEffect()
    {
        GameObject hitPrefab = Instantiate(enemyHitOnHead);
        Vector3 pos = transform.position;
        pos.y += enemyHitPosition;
        hitPrefab.transform.position = pos;
        // Copying the scale mirrors the effect when the worm is flipped.
        hitPrefab.transform.localScale = transform.localScale;
    }

    void SquishSound()
    {
        AudioSource.PlayClipAtPoint(squishSound, transform.position, squishSoundVolume);
    }
}
