/*
 * Moves the object toward the player while the player is within playerRange. When followOnLookAway
 * is set, it moves only while the player faces away. speed is negSpeed for 1.5 seconds after the
 * timer resets and posSpeed afterwards. With the default negSpeed of -4, MoveTowards gets a
 * negative step and pushes the object away from the player, so contact causes a brief backoff.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public float speed = 4f;
    public float posSpeed = 4f;
    public float negSpeed = -4f;
    public float timer;

    public Transform player;

    public float playerRange;
    public LayerMask playerLayer;
    public bool playerInRange;
    public Color debugCollisionColor = Color.white;

    public bool facingAway;
    public bool followOnLookAway;

    void Start()
    {
        speed = posSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (timer > 1.5f)
        {
            speed = posSpeed;
        }

        if (timer < 1.5f)
        {
            speed = negSpeed;
        }

        // This exact Vector3 comparison resets the timer only when the object reaches the player's
        // position.
        if (transform.position == player.position)
        {
            timer = 0f;
        }

        playerInRange = Physics2D.OverlapCircle(transform.position, playerRange, playerLayer);

        if (!followOnLookAway && playerInRange)
        {
            transform.position = Vector2.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
        }
        else
        {
            // Facing is read from the sign of the player's x scale: the player is facing away when
            // it is left of the object with negative scale, or right of it with positive scale.
            if ((player.position.x < transform.position.x && player.localScale.x < 0) || (player.position.x > transform.position.x && player.localScale.x > 0))
            {
                facingAway = true;
            }
            else
            {
                facingAway = false;
            }
            if (playerInRange && facingAway)
            {
                transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = debugCollisionColor;
        Gizmos.DrawWireSphere(transform.position, playerRange);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            // A trigger contact with the player restarts the 1.5 second backoff.
            timer = 0f;
        }
    }
}
