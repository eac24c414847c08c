// Stand-in for the Unity engine (not Unity's code): objects, components and scripts, run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		// As in Unity, a destroyed object counts as false.
		public static implicit operator bool (Object o) => o is not null && !o.destroyed;

		public static GameObject Instantiate (GameObject original)
		{
			var copy = new GameObject (original.name + "(Clone)") { tag = original.tag, layer = original.layer };
			copy.active = false;
			copy.transform.position = original.transform.position;
			copy.transform.localScale = original.transform.localScale;
			var map = new Dictionary<Object, Object> { [original] = copy, [original.transform] = copy.transform };
			foreach (var component in original.components.Skip (1)) {
				var clone = (Component)component.MemberwiseClone ();
				clone.gameObject = copy;
				if (clone is Behaviour behaviour)
					behaviour.awoken = behaviour.started = false;
				copy.components.Add (clone);
				map[component] = clone;
			}
			// References to the original or its parts point at the copy, as Unity's do.
			foreach (var clone in copy.components.Skip (1))
				for (var type = clone.GetType (); type != typeof (Object); type = type.BaseType)
					foreach (var field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (field.GetValue (clone) is Object value && map.TryGetValue (value, out var mapped))
							field.SetValue (clone, mapped);
			copy.SetActive (original.activeSelf);
			return copy;
		}

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = Instantiate (original);
			copy.transform.position = position;
			return copy;
		}

		public static void Destroy (Object obj, float t = 0) => Engine.destroyQueue.Add ((obj, Time.time + t));
	}

	public class GameObject : Object
	{
		public string name;
		/// <summary>
		/// Any string is accepted as a tag in this stub. Unity throws when the tag is not defined
		/// in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed;

		public T AddComponent<T> () where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add (component);
			if (active && component is Behaviour behaviour)
				Engine.Wake (behaviour);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public void SetActive (bool value)
		{
			if (active == value || destroyed)
				return;
			active = value;
			foreach (var behaviour in components.OfType<Behaviour> ().ToList ()) {
				if (value)
					Engine.Wake (behaviour);
				else if (behaviour.enabled)
					Engine.Send (behaviour, "OnDisable");
			}
		}

		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.active && o.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T[] GetComponents<T> () => gameObject.components.OfType<T> ().ToArray ();
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;

		public void Translate (Vector3 translation) => position += translation;
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started;

		public bool enabled {
			get => isEnabled;
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy)
					Engine.Send (this, value ? "OnEnable" : "OnDisable");
			}
		}

		internal bool running => isEnabled && gameObject.activeInHierarchy && !destroyed;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine };
			if (coroutine.Step ())
				Engine.coroutines.Add (coroutine);
			return coroutine;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int frame;

		// Runs to the next yield; false once the routine has ended.
		internal bool Step ()
		{
			if (!routine.MoveNext ())
				return false;
			resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
			frame = Engine.frameCount;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class SerializeField : Attribute { }

	public class HideInInspector : Attribute { }

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored and nothing is added. Unity adds the required component when the
		/// script is added.
		/// </summary>
		public RequireComponent (Type type) { }
	}
}
