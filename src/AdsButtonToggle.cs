using UnityEngine;


public class AdsButtonToggle : MonoBehaviour
{

	public GameObject adsButton;


	// Use this for initialization
	void Start ()
	{
		// Hidden at start so the button does not show before the first sign-in check.
		adsButton.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {

		// Re-checked every frame, so the button follows sign-in and sign-out.
		if (GoogleServicesScript.signedIn) {
			adsButton.SetActive (true);

		} else {
			adsButton.SetActive (false);
		}


	}
}
