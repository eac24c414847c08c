using UnityEngine;


public class ContinueButton : MonoBehaviour
{

	public GameObject continueButton;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		// Only ever shows the button; nothing here hides it again.
		if (GameControl.continueButton) {
			continueButton.SetActive (true);
		}
	}
}
