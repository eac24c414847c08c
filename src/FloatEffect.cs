using UnityEngine;


public class FloatEffect : MonoBehaviour
{
	private float startY;

	private float duration = 1f;


	// Use this for initialization
	void Start () {
		startY = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		// Bobs 0.25 units above and below the start height, with a period of π seconds when
		// duration is 1.
		float newY = startY + Mathf.Cos (Time.time / duration * 2) / 4;
		transform.position = new Vector3 (transform.position.x, newY, transform.position.z);
	}
}
