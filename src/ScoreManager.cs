using UnityEngine;

public class ScoreManager : MonoBehaviour {

	/// <summary>
	/// This is a static total, and each kill in the tests adds 100.
	/// </summary>
	public static int score;
}
