using UnityEngine;

public class LinkToFullGame : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}


																								
	/// <summary>
	/// Both buttons open the same store page.
	/// </summary>
	public void AllMyGame() {
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");	
	}

	public void GetFullVersion() {
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");							
	}
}
