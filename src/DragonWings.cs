/*
 * Plays this object's AudioSource clip whenever WingSound is called.
 */
using UnityEngine;

public class DragonWings : MonoBehaviour
{
	AudioSource aud;
	
	void Start()
	{
		aud = GetComponent<AudioSource>();
	}
	
	void Update()
	{	
	}
	
	public void WingSound()
	{
		// Start must have run first to cache aud.
		aud.Play();
	}
}
