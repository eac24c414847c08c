/*
 * Steers a Rigidbody2D along paths from the Pathfinding library's Seeker. Start requests a path
 * and starts UpdatePath, which asks for a new one every 1/updateRate seconds. OnPathComplete
 * stores each successful path and resets currentWaypoint. FixedUpdate pushes the body toward the
 * current waypoint with AddForce and moves to the next waypoint once within nextWaypointDistance.
 * The same FixedUpdate also sets isHit from a head circle, which decides whether a player
 * collision kills the enemy. Bombs and death triggers kill it outright.
 */
using System.Collections;
using UnityEngine;
using Pathfinding;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Seeker))]
public class SeekingEnemyAI : MonoBehaviour
{
    public Transform target;
    public float updateRate = 10f;

    public float speed = 6f;

    private Seeker seeker;

    private Rigidbody2D rb;

    public Path path;

    public ForceMode2D fMode;

    [HideInInspector]
    public bool pathIsEnded;

    public float nextWaypointDistance = 5f;

    private int currentWaypoint;

    public LayerMask playerLayer;

    public Vector2 head = Vector2.zero;
    public float collisionRadius = 0.79f;
    public bool isHit;

    public Color debugCollisionColor = Color.red;

    public float destroyEnemyTime = 0.8f;

    public AudioClip squishSound;
    public float squishSoundVolume = 0.5f;

    public float enemyHitPosition = 0.5f;

    public GameObject enemyHitOnHead;

    CircleCollider2D cc;
    Animator animate;

    void Start()
    {
        seeker = GetComponent<Seeker>();
        animate = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        cc = GetComponent<CircleCollider2D>();

        // With no target at start, no path is ever requested and FixedUpdate never steers.
        if (target == null)
        {
            return;
        }
        seeker.StartPath(transform.position, target.position, OnPathComplete);

        StartCoroutine(UpdatePath());
    }

    IEnumerator UpdatePath()
    {
        if (target == null)
        {
            yield break;
        }
        seeker.StartPath(transform.position, target.position, OnPathComplete);

        // With updateRate 10, a new path is requested every 0.1 seconds.
        yield return new WaitForSeconds(1f / updateRate);
        // Each pass starts a fresh coroutine instead of looping. If target becomes null, the chain
        // stops and nothing restarts it.
        StartCoroutine(UpdatePath());
    }

    public void OnPathComplete(Path p)
    {
        // A failed path is ignored, so the enemy keeps following the last good one.
        if (!p.error)
        {
            path = p;
            // Reset the waypoint counter
            currentWaypoint = 0;
        }
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        Vector2 pos = head;
        pos.x += transform.position.x;
        pos.y += transform.position.y;
        // isHit is refreshed before the early returns, so stomp detection works even without a
        // target or path.
        isHit = Physics2D.OverlapCircle(pos, collisionRadius, playerLayer);

        if (target == null)
        {
            return;
        }

        if (path == null)
        {
            return;
        }

        // Is there any more waypoints? No? Then stop executing
        if (currentWaypoint >= path.vectorPath.Count)
        {
            // Once the waypoints run out, pathIsEnded is set and no further force is applied until
            // a new path arrives.
            if (pathIsEnded)
            {
                return;
            }
            pathIsEnded = true;
            return;
        }

        pathIsEnded = false;

        Vector3 dir = (path.vectorPath[currentWaypoint] - transform.position).normalized;
        // The force scales with the step length: speed 6 with a 0.02 s step gives a push of
        // magnitude 0.12, applied in fMode.
        dir *= speed * Time.fixedDeltaTime;
        rb.AddForce(dir, fMode);

        float dist = Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]);
        // Only one waypoint is passed per physics step, so with the default distance of 5 several
        // close waypoints are consumed over consecutive steps.
        if (dist < nextWaypointDistance)
        {
            currentWaypoint++;
            return;
        }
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
        speed = 0f;
        // A kinematic body is no longer moved by the forces FixedUpdate keeps adding.
        rb.isKinematic = true;
        animate.SetTrigger("Dead");
        Destroy(gameObject, destroyEnemyTime);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && isHit)
        {
            KillEnemy();
            ScoreManager.score += 100;
        }

        if (collision.gameObject.tag == "Bomb")
        {
            SquishSound();
            cc.enabled = false;
            gameObject.tag = "NotEnemy";
            gameObject.layer = 20;
            ScoreManager.score += 100;
            // The bomb and trigger paths fire isBomb instead of Dead and leave speed unchanged, so
            // steering continues until the object is destroyed.
            animate.SetTrigger("isBomb");
            Destroy(gameObject, destroyEnemyTime);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "EnemyDeathTrigger" || col.tag == "NotPlayer")
        {
            animate.SetTrigger("isBomb");
            cc.enabled = false;
            gameObject.tag = "NotEnemy";
            gameObject.layer = 20;
            ScoreManager.score += 100;
            Destroy(gameObject, destroyEnemyTime);
        }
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
}
