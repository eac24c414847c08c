/*
 * Runs a credits screen's exit. Start caches the AudioSource and the Animator on the object named
 * "Canvas", FadeOut sets that Animator's FadeOut bool, and LoadLevel loads the named scene after a
 * fixed two-second wait without starting the fade itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsNextScene : MonoBehaviour
{

	private AudioSource buttonAudio;
	public Animator canvasAnimator;

	// Use this for initialization
	void Start ()
	{
		buttonAudio = GetComponent<AudioSource>();
		// This replaces any Animator assigned in the inspector.
		canvasAnimator = GameObject.Find ("Canvas").GetComponent<Animator> ();					
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void FadeOut (){
		canvasAnimator.SetBool ("FadeOut", true);
	}

	public void LoadLevel(string name)
	{			
		StartCoroutine (LevelLoad (name));
	}

	IEnumerator LevelLoad(string name)
	{					
		yield return new WaitForSeconds(2);
		Application.LoadLevel (name);          				
	}

	public void ClickSound (){
		buttonAudio.Play ();
	}

}
