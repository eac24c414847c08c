using UnityEngine;

public class GhoastMove : MonoBehaviour {

	public float speed = 4.0f;
	public float posSpeed = 4.0f;
	public float negSpeed = -4.0f;
	private Animator animate;
	public Color debugCollisionColor = Color.white;
	public Transform player;
	public float playerRange;
	public float posOne = 1.0f;
	public float negOne = -1.0f;
	public LayerMask playerLayer;
	public bool playerInRange;
	public bool facingAway;
	public bool followIfLookAway;
	public float timer;

	// Use this for initialization
	void Start () {
		animate = GetComponent<Animator>();
		animate.SetBool(name: "IsMoving" , value: false);
	}
	
	// Called every frame
	void Update () {
		// This is for making the ghoast follow the player only if the player is in range
		playerInRange = Physics2D.OverlapCircle(transform.position, playerRange, playerLayer);
		// The sign of the player's localScale.x is read as facing; a scale pointing away from the
		// ghost counts as looking away. At equal x neither side matches, so the ghost stays put.
		if(player.position.x < transform.position.x && player.localScale.x < 0 || player.position.x > transform.position.x && player.localScale.x > 0)
		{
			facingAway = true;
		}
		else
		{
			facingAway = false;
		}
		if(playerInRange && facingAway == true)
		{
			// MoveTowards never overshoots the player's position.
			transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
		}
		// This is for making the ghoast face in the right direction
		if(player.position.x < transform.position.x)
		{
			transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		// At equal x neither branch runs and the last facing is kept.
		if(player.position.x > transform.position.x)
		{
			transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		}
		// This is to control the animation of the ghoast
		if(playerInRange == true && facingAway == true)
		{
			animate.SetBool(name: "IsMoving", value: true);
		}
		else
		{
			animate.SetBool(name: "IsMoving", value: false);
		}
	}

	// Debugging radius for the ghoast follow player mechanic
	void OnDrawGizmosSelected (){
        Gizmos.color = debugCollisionColor;
		Gizmos.DrawWireSphere(transform.position, playerRange);
	}
}
