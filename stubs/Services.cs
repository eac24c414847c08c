// Stand-in for the Unity engine (not Unity's code): time, screen, input, animation, sound, rendering
// and application services as plain records that a host sets and reads; nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	/// <summary>
	/// The host holds keys and touches here; a mouse press lasts one frame.
	/// </summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode> ();
		public static readonly List<Touch> touches = new List<Touch> ();
		static readonly HashSet<int> mouseButtonsDown = new HashSet<int> ();

		public static bool GetKey (KeyCode key) => keysHeld.Contains (key);
		public static bool GetMouseButtonDown (int button) => mouseButtonsDown.Contains (button);
		public static void PressMouseButton (int button) => mouseButtonsDown.Add (button);

		internal static void EndFrame () => mouseButtonsDown.Clear ();

		internal static void Reset ()
		{
			keysHeld.Clear ();
			touches.Clear ();
			mouseButtonsDown.Clear ();
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object> ();

		public void SetBool (string name, bool value) => parameters[name] = value;
		public void SetTrigger (string name) => parameters[name] = true;
		public void SetInteger (string name, int value) => parameters[name] = value;
		public bool GetBool (string name) => parameters.TryGetValue (name, out var value) && (bool)value;
		public int GetInteger (string name) => parameters.TryGetValue (name, out var value) ? (int)value : 0;
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;

		/// <summary>As in Unity, plays on a new object named "One shot audio" that lasts the clip's length.</summary>
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume = 1)
		{
			var player = new GameObject ("One shot audio");
			player.transform.position = position;
			var source = player.AddComponent<AudioSource> ();
			source.clip = clip;
			source.Play ();
			Destroy (player, clip ? clip.length : 0);
		}
	}

	public class Material
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();
		public Vector2 mainTextureScale = Vector2.one;

		public void SetTextureOffset (string name, Vector2 value) => offsets[name] = value;
		public Vector2 GetTextureOffset (string name) => offsets.TryGetValue (name, out var value) ? value : Vector2.zero;
	}

	public class Renderer : Component
	{
		public Material material { get; } = new Material ();
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static string openedURL;
		internal static string pendingLevel;

		/// <summary>No scene files exist: the scene is cleared at the end of the frame and the name kept.</summary>
		public static void LoadLevel (string name) => pendingLevel = name;

		public static void OpenURL (string url) => openedURL = url;
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawWireSphere (Vector3 center, float radius) { }
	}

	public static class Debug
	{
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}
}
