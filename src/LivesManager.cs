using UnityEngine;

public class LivesManager : MonoBehaviour {

	/// <summary>
	/// With zero lives, InstantDeath leaves the diamond counts untouched.
	/// </summary>
	public static int lives;
}
