using UnityEngine;

public class AnimatedTexture : MonoBehaviour
{
	private Material material;
	public Vector2 speed = Vector2.zero;
	private Vector2 offset = Vector2.zero;

	// Use this for initialization
	void Start ()
	{
		// Reading material gives this renderer its own copy. The scroll starts from the material's
		// current offset.
		material = gameObject.GetComponent<Renderer> ().material;
		offset = material.GetTextureOffset ("_MainTex");
	}
	
	// Update is called once per frame
	void Update ()
	{
		offset += speed * Time.deltaTime;
		material.SetTextureOffset ("_MainTex", offset);
	}
}
