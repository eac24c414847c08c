/*
 * Checks the menu, background, effect and camera scripts, each alone on one object. Each test runs
 * the engine and reads back what the engine services record: material offsets and scales,
 * Application.loadedLevelName and openedURL, animator parameters and whether objects are active.
 * Single<T> builds and activates such an object in one call. Statics such as
 * DiamondCount.diamonds, GoogleServicesScript.signedIn and GameControl.continueButton are changed
 * between frames to show that the scripts read them each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus, effects and camera: scripts that stand alone on an object.</summary>
public class MenuTests : Scene
{
	/// <summary>
	/// The component is added before SetActive, so it is in place when the object first runs.
	/// </summary>
	static T Single<T> (string name = "Object") where T : Component, new()
	{
		var gameObject = Make (name);
		var component = gameObject.AddComponent<T> ();
		gameObject.SetActive (true);
		return component;
	}

	[Fact]
	public void AnimatedBackground_ScrollsFromZero ()
	{
		// AnimatedBackground ignores the material's starting offset (5, 5). After 1 second at
		// speed (1, 0), the offset is (1, 0), counted from zero.
		var gameObject = Make ("Background");
		var material = gameObject.AddComponent<Renderer> ().material;
		material.SetTextureOffset ("_MainTex", new Vector2 (5, 5));
		gameObject.AddComponent<AnimatedBackground> ().ScrollSpeed = new Vector2 (1, 0);
		gameObject.SetActive (true);
		Engine.Run (1);
		Assert.Equal (1, material.GetTextureOffset ("_MainTex").x, 2);
		Assert.Equal (0, material.GetTextureOffset ("_MainTex").y);
	}

	[Fact]
	public void AnimatedTexture_ScrollsFromTheMaterialsOffset ()
	{
		// AnimatedTexture instead adds to the existing offset, so (5, 5) becomes (6, 5) after 1
		// second.
		var gameObject = Make ("Texture");
		var material = gameObject.AddComponent<Renderer> ().material;
		material.SetTextureOffset ("_MainTex", new Vector2 (5, 5));
		gameObject.AddComponent<AnimatedTexture> ().speed = new Vector2 (1, 0);
		gameObject.SetActive (true);
		Engine.Run (1);
		Assert.Equal (6, material.GetTextureOffset ("_MainTex").x, 2);
		Assert.Equal (5, material.GetTextureOffset ("_MainTex").y);
	}

	[Fact]
	public void ClickToContinue_ClickStopsTheMusicAndLoadsTheScene ()
	{
		var gameObject = Make ("Title");
		var music = gameObject.AddComponent<AudioSource> ();
		gameObject.AddComponent<ClickToContinue> ().scene = "Level1";
		gameObject.SetActive (true);
		music.Play ();
		// Without a click no level loads, even while the music plays.
		Engine.Run (0.5f);
		Assert.Null (Application.loadedLevelName);
		// A press stays among Input's buttons down until Input.EndFrame clears it, so it lasts one
		// frame. LoadLevel only records the name, and the scene is cleared at the end of the
		// frame, which is why the title object compares false afterwards.
		Input.PressMouseButton (0);
		Engine.Frame ();
		Assert.False (music.isPlaying);
		Assert.Equal ("Level1", Application.loadedLevelName);
		Assert.False (gameObject);
	}

	[Fact]
	public void CreditsNextScene_FadesLoadsLaterAndClicks ()
	{
		// FadeOut should set the FadeOut flag on this separate Canvas object's Animator, not on
		// the credits object.
		var canvas = Single<Animator> ("Canvas");
		var gameObject = Make ("Credits");
		var click = gameObject.AddComponent<AudioSource> ();
		var credits = gameObject.AddComponent<CreditsNextScene> ();
		gameObject.SetActive (true);
		Engine.Frame ();
		credits.FadeOut ();
		credits.ClickSound ();
		credits.LoadLevel ("Menu");
		Assert.True (canvas.GetBool ("FadeOut"));
		Assert.True (click.isPlaying);
		// The load is delayed: nothing has loaded at 1.9 seconds, and Menu has loaded by 2.1.
		Engine.Run (1.9f);
		Assert.Null (Application.loadedLevelName);
		Engine.Run (0.2f);
		Assert.Equal ("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void DiamondCount_ShowsTheCountEveryFrame ()
	{
		var gameObject = Make ("Count");
		var text = gameObject.AddComponent<Text> ();
		gameObject.AddComponent<DiamondCount> ();
		gameObject.SetActive (true);
		// The text has a leading space: 7 shows as " 7", and zero still shows as " 0".
		DiamondCount.diamonds = 7;
		Engine.Frame ();
		Assert.Equal (" 7", text.text);
		DiamondCount.diamonds = 0;
		Engine.Frame ();
		Assert.Equal (" 0", text.text);
	}

	[Fact]
	public void DragonWings_WingSoundPlaysTheAudioSource ()
	{
		var gameObject = Make ("Dragon");
		var audio = gameObject.AddComponent<AudioSource> ();
		var wings = gameObject.AddComponent<DragonWings> ();
		gameObject.SetActive (true);
		Engine.Frame ();
		wings.WingSound ();
		Assert.True (audio.isPlaying);
	}

	[Fact]
	public void FloatEffect_BobsAQuarterAboveAndBelow ()
	{
		// Starting at y 2, the lowest and highest y over 200 frames should be 1.75 and 2.25, a bob
		// of 0.25 each way.
		var gameObject = Make ("Diamond", 0, 2);
		gameObject.AddComponent<FloatEffect> ();
		gameObject.SetActive (true);
		float low = 2, high = 2;
		for (int frame = 0; frame < 200; frame++) {
			Engine.Frame ();
			low = System.Math.Min (low, gameObject.transform.position.y);
			high = System.Math.Max (high, gameObject.transform.position.y);
		}
		Assert.Equal (1.75f, low, 2);
		Assert.Equal (2.25f, high, 2);
	}

	[Fact]
	public void IntroEffect_SwapsInThePlayerAfterFadeIn ()
	{
		var player = Make ("Player");
		var standIn = Make ("StandIn");
		player.SetActive (true);
		var intro = Make ("Intro");
		var effect = intro.AddComponent<IntroEffect> ();
		effect.player = player;
		effect.standinplayer = standIn;
		effect.fadeIn = 1;
		intro.SetActive (true);
		// After one frame the intro hides the player and shows standIn. After the fadeIn of 1
		// second it swaps them back.
		Engine.Frame ();
		Assert.False (player.activeSelf);
		Assert.True (standIn.activeSelf);
		Engine.Run (1);
		Assert.True (player.activeSelf);
		Assert.False (standIn.activeSelf);
	}

	[Fact]
	public void IntroLoadNextScene_FadesThenLoads ()
	{
		var gameObject = Make ("Intro");
		var animator = gameObject.AddComponent<Animator> ();
		var intro = gameObject.AddComponent<IntroLoadNextScene> ();
		intro.sceneName = "Menu";
		intro.startFade = 1;
		intro.nextScene = 2;
		gameObject.SetActive (true);
		// startFade 1 sets FadeOut by 1.1 seconds while nothing has loaded yet; nextScene 2 loads
		// Menu by 2.1 seconds.
		Engine.Run (1.1f);
		Assert.True (animator.GetBool ("FadeOut"));
		Assert.Null (Application.loadedLevelName);
		Engine.Run (1);
		Assert.Equal ("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void LinkToFullGame_BothButtonsOpenTheStorePage ()
	{
		var link = Single<LinkToFullGame> ();
		link.AllMyGame ();
		// The first URL is saved and openedURL cleared, so the last assert passes only if
		// GetFullVersion itself sets the same page.
		string page = Application.openedURL;
		Application.openedURL = null;
		link.GetFullVersion ();
		Assert.StartsWith ("https://", page);
		Assert.Equal (page, Application.openedURL);
	}

	[Fact]
	public void TiledBackground_SizesTheQuadToTheScreen ()
	{
		var gameObject = Make ("Background");
		var material = gameObject.AddComponent<Renderer> ().material;
		gameObject.AddComponent<TiledBackground> ();
		gameObject.SetActive (true);
		Engine.Frame ();
		// With the Screen at 1920 × 1080, the quad is scaled to (1920, 1080, 1), and the texture
		// repeats 480 × 270 times, a quarter of each side.
		Assert.Equal (new Vector3 (1920, 1080, 1), gameObject.transform.localScale);
		Assert.Equal (480, material.mainTextureScale.x);
		Assert.Equal (270, material.mainTextureScale.y);
	}

	[Fact]
	public void TwoDCamera_FollowsOutsideTheMarginsWithinTheScene ()
	{
		// Objects named SceneTopRight (10, 10) and SceneBottomLeft (0, 0) mark the scene's bounds.
		new GameObject ("SceneTopRight").transform.position = new Vector3 (10, 10);
		new GameObject ("SceneBottomLeft").transform.position = new Vector3 (0, 0);
		var player = new GameObject ("Player");
		player.transform.position = new Vector3 (0.5f, 0.5f);
		var camera = Make ("Camera", 0, 0);
		camera.AddComponent<TwoDCamera> ().player = player.transform;
		camera.SetActive (true);
		Engine.Run (1);
		// With the player at (0.5, 0.5), inside the margins, the camera stays at the origin.
		Assert.Equal (Vector3.zero, camera.transform.position);
		// Moved to (30, 4), the player pulls the camera until x is held at the right bound 10,
		// while y settles between 3 and 4.
		player.transform.position = new Vector3 (30, 4);
		Engine.Run (5);
		Assert.Equal (10, camera.transform.position.x);
		Assert.InRange (camera.transform.position.y, 3, 4);
	}

	[Fact]
	public void AdsButtonToggle_ShowsTheButtonOnlyWhileSignedIn ()
	{
		var button = new GameObject ("AdsButton");
		var toggle = Make ("Toggle");
		toggle.AddComponent<AdsButtonToggle> ().adsButton = button;
		toggle.SetActive (true);
		// The button follows GoogleServicesScript.signedIn each frame, in both directions.
		Engine.Frame ();
		Assert.False (button.activeSelf);
		GoogleServicesScript.signedIn = true;
		Engine.Frame ();
		Assert.True (button.activeSelf);
		GoogleServicesScript.signedIn = false;
		Engine.Frame ();
		Assert.False (button.activeSelf);
	}

	[Fact]
	public void ContinueButton_ShowsOnceContinueIsSet ()
	{
		var button = new GameObject ("Continue");
		button.SetActive (false);
		Single<ContinueButton> ().continueButton = button;
		// The button stays inactive until GameControl.continueButton turns true.
		Engine.Frame ();
		Assert.False (button.activeSelf);
		GameControl.continueButton = true;
		Engine.Frame ();
		Assert.True (button.activeSelf);
	}
}
