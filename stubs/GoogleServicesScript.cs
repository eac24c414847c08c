// Stand-in for the sign-in service: nothing here signs in, so signedIn stays false unless a test sets it.
using UnityEngine;

public class GoogleServicesScript : MonoBehaviour
{
	public static bool signedIn;
}
