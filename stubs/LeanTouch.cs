// Stand-in for the Lean Touch asset (not its code): a LeanTouch component turns the touches on
// Input into finger events each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lean
{
	public class LeanFinger
	{
		public Vector2 ScreenPosition;

		// The stand-in has no GUI for a finger to be over.
		public bool IsOverGui => false;
	}

	public class LeanTouch : MonoBehaviour
	{
		public static event Action<LeanFinger> OnFingerSet;
		public static event Action<LeanFinger> OnFingerUp;
		public static event Action<float> OnPinch;

		readonly Dictionary<int, LeanFinger> fingers = new Dictionary<int, LeanFinger> ();

		void Update ()
		{
			float lastSpan = fingers.Count == 2 ? Span () : 0;
			foreach (var lifted in fingers.Keys.Where (id => !Input.touches.Any (t => t.fingerId == id)).ToList ()) {
				OnFingerUp?.Invoke (fingers[lifted]);
				fingers.Remove (lifted);
			}
			bool sameFingers = fingers.Count == 2;
			foreach (var touch in Input.touches) {
				if (!fingers.TryGetValue (touch.fingerId, out var finger)) {
					fingers[touch.fingerId] = finger = new LeanFinger ();
					sameFingers = false;
				}
				finger.ScreenPosition = touch.position;
			}
			foreach (var finger in fingers.Values.ToList ())
				OnFingerSet?.Invoke (finger);
			// A pinch is two fingers, held since the last frame, moving apart or together.
			if (sameFingers && fingers.Count == 2 && lastSpan > 0 && Span () != lastSpan)
				OnPinch?.Invoke (Span () / lastSpan);
		}

		float Span () => Vector2.Distance (fingers.Values.First ().ScreenPosition, fingers.Values.Last ().ScreenPosition);
	}
}
