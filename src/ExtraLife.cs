using UnityEngine;

public class ExtraLife : MonoBehaviour {

	/// <summary>
	/// InstantDeath clears this together with the diamonds when a life is lost.
	/// </summary>
	public static int extraLifeDiamonds;
}
