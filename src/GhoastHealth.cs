/*
 * Kills this enemy when a Bomb hits it or it enters a trigger tagged EnemyDeathTrigger or
 * NotPlayer. Both handlers play the squish clip, turn off the collider, retag it and move it to
 * layer 20, add 100 to the shared score and fire the Dead animation.
 */
using UnityEngine;

public class GhoastHealth : MonoBehaviour {

	public AudioClip squishSound;
	private Animator animate;
	public float squishSoundVolume = 0.5f;
	private CircleCollider2D cc;
	public float destroyEnemyTimeBomb = 1.2f;

	void Start () {
		animate = GetComponent<Animator>();
		cc = GetComponent<CircleCollider2D>();
	}
	
	// Called every frame
	void Update () {

	}

	// Destroy if enemy hit by a bomb
	void OnCollisionEnter2D (Collision2D collision) {
		if (collision.gameObject.tag == "Bomb")
		{
			SquishSound();
			cc.enabled = false;
			gameObject.tag = "NotEnemy";
			gameObject.layer = 20;

			ScoreManager.score += 100;
			animate.SetTrigger(name: "Dead");
			// Destruction is delayed by destroyEnemyTimeBomb seconds (1.2 by default), so the
			// object lingers while the Dead animation plays.
			Destroy(gameObject, destroyEnemyTimeBomb);
		}
	}
	void OnTriggerEnter2D (Collider2D col) {
		if (col.tag == "EnemyDeathTrigger" || col.tag == "NotPlayer")
		 {
		 	SquishSound();
		 	cc.enabled = false;
		 	gameObject.tag = "NotEnemy";
		 	gameObject.layer = 20;

		 	ScoreManager.score += 100;
		 	animate.SetTrigger(name: "Dead");
		 	Destroy(gameObject, destroyEnemyTimeBomb);
		 }
	}
	void SquishSound()
     {
        AudioSource.PlayClipAtPoint(squishSound, transform.position, squishSoundVolume);
     }
}
