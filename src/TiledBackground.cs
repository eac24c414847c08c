using UnityEngine;

public class TiledBackground : MonoBehaviour
{
	public int textureSize = 4;
	public bool scaleHorizontially = true;
	public bool scaleVertically = true;

	// Use this for initialization
	void Start ()
	{
		// Rounds up, so the tiles cover the screen. For example, width 1922 with textureSize 4 gives
		// 481 repeats.
		float hScale = scaleHorizontially ? Mathf.Ceil (Screen.width / (float)textureSize) : 1;
		float vScale = scaleVertically ? Mathf.Ceil (Screen.height / (float)textureSize) : 1;

		// Sizes the quad to the screen in units and repeats the texture so each tile stays
		// textureSize units wide.
		transform.localScale = new Vector3 (hScale * textureSize, vScale * textureSize, 1);
		GetComponent<Renderer>().material.mainTextureScale = new Vector2 (hScale, vScale);
	}

}
