/*
 * When the player touches this trigger while lives remain, clears both diamond counters and sets
 * the static instaDeath flag.
 */
using UnityEngine;

public class InstantDeath : MonoBehaviour {
	public static bool instaDeath = false;

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag == "Player" && LivesManager.lives > 0)
		{
			DiamondCount.diamonds = 0;
			ExtraLife.extraLifeDiamonds = 0;
			instaDeath = true;
		}
	}
}
