using UnityEngine;
using UnityEngine.UI;

public class IntroEffect : MonoBehaviour
{

	public float timer;
	public GameObject player;
	public GameObject standinplayer;
	public float fadeIn = 4f;



	// Use this for initialization
	void Start ()
	{
		// A placeholder is shown until fadeIn seconds pass, then it is swapped for the real
		// player.
		player.SetActive (false);
		standinplayer.SetActive (true);

	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		// Keeps re-applying the swap every frame after fadeIn.
		if (timer >= fadeIn) {
			player.SetActive (true);
			standinplayer.SetActive (false);
		}


	}
}
