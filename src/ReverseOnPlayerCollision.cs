/*
 * Each frame, linecasts from sightStart to sightEnd against the Player layer and, on a hit, flips
 * the x scale: exactly 1 becomes -1 and anything else becomes 1. The flip repeats every frame the
 * player stays on the line.
 */
using UnityEngine;

public class ReverseOnPlayerCollision : MonoBehaviour
{

	public Transform sightStart;
	public Transform sightEnd;

	private bool collision;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {

		collision = Physics2D.Linecast (sightStart.position, sightEnd.position, 1 << LayerMask.NameToLayer ("Player"));
		Debug.DrawLine (sightStart.position,sightEnd.position, Color.white);
		if (collision) {
			
			transform.localScale = new Vector3 (transform.localScale.x == 1 ? -1 : 1, 1, 1);
							
		}
	}
}
