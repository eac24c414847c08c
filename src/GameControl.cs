using UnityEngine;

public class GameControl : MonoBehaviour {

	/// <summary>
	/// ContinueButton shows its button once this flag is true.
	/// </summary>
	public static bool continueButton;
}
