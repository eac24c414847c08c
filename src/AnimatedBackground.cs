using UnityEngine;

public class AnimatedBackground : MonoBehaviour
{

	public Vector2 ScrollSpeed = Vector2.zero;

	private Vector2 TextureOffset = Vector2.zero;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Unlike AnimatedTexture, this starts from zero and ignores the material's initial offset.
		TextureOffset += ScrollSpeed * Time.deltaTime;
		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", TextureOffset);

	}
}
