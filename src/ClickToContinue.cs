using UnityEngine;


public class ClickToContinue : MonoBehaviour
{
	public string scene;

	private bool loadLock;

	private AudioSource audioSource;
	// Use this for initialization
	void Start ()
	{
		audioSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// On mobile, Unity by default also reports a touch as mouse button 0.
		if (Input.GetMouseButtonDown (0) && !loadLock)
		{
			audioSource.Stop ();  
			LoadScene();
		}
	
	}

	void LoadScene ()
	{
		// Blocks further clicks from starting another load before the scene changes.
		loadLock = true;                
		Application.LoadLevel (scene);

	}
}
