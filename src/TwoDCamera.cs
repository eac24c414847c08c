/*
 * Makes the camera follow the player within level bounds read in Awake from objects named
 * SceneTopRight and SceneBottomLeft. Each frame, TrackPlayer eases each axis toward the player
 * only when the player is more than that axis's margin away, then clamps the result to the bounds.
 */
using UnityEngine;

public class TwoDCamera : MonoBehaviour
{


	private Vector2 maxXandY;
	private Vector2 minXandY;
	public Transform player;
	public float xMargin = 1f;
	public float yMargin = 1f;
	public float xSmooth = 2f;
	public float ySmooth = 2f;

	void Awake ()
	{
		maxXandY = GameObject.Find ("SceneTopRight").transform.position;
		minXandY = GameObject.Find ("SceneBottomLeft").transform.position;

	}

	bool CheckXMargin ()
	{
		return Mathf.Abs (transform.position.x - player.position.x) > xMargin;
	}

	bool CheckYMargin ()
	{
		return Mathf.Abs (transform.position.y - player.position.y) > yMargin;
	}

	// Update is called once per frame
	void Update ()
	{
		TrackPlayer ();

	}

	void TrackPlayer ()
	{
		float targetX = transform.position.x;
		float targetY = transform.position.y;

		if (CheckXMargin ()) {
			// The lerp factor is xSmooth times frame time; for example, 2 × 0.02 = 0.04 closes 4%
			// of the gap this frame.
			targetX = Mathf.Lerp (transform.position.x, player.position.x, xSmooth * Time.deltaTime);
		}

		if (CheckYMargin ()) {
			targetY = Mathf.Lerp (transform.position.y, player.position.y, ySmooth * Time.deltaTime);
		}

		targetX = Mathf.Clamp (targetX, minXandY.x, maxXandY.x);
		targetY = Mathf.Clamp (targetY, minXandY.y, maxXandY.y);

		transform.position = new Vector3 (targetX, targetY, transform.position.z);
	}
}
