/*
 * Counts seconds since the scene began. From startFade on it sets the Animator's FadeOut bool, and
 * from nextScene on it loads sceneName; both checks repeat every frame past their thresholds.
 */
using UnityEngine;

public class IntroLoadNextScene : MonoBehaviour
{
	private Animator animate;
	public float timer;
	public string sceneName;
	private bool loadLock;
	public float nextScene = 7f;
	public float startFade = 6f;


	// Use this for initialization
	void Start ()
	{
		animate = this.GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if (timer >= startFade) {
			animate.SetBool ("FadeOut", true);
		}
		if (timer >= nextScene) {

			Application.LoadLevel (sceneName);
		}
	
	}

}
