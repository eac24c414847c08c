// Stand-in for Unity's 2D physics (not Unity's code): bodies move by their velocity, overlaps of
// circles and boxes give the contact messages, and queries test the same shapes against a layer mask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		// Unlike Unity's default of 1, a body falls only when this is set.
		public float gravityScale;

		public void AddForce (Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			velocity += force * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D> ();
		internal Vector2 center => (Vector2)transform.position + offset;
		// The half size of the box around the shape.
		internal abstract Vector2 extents { get; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector2 extents => new Vector2 (radius, radius);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 extents => size / 2;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public static implicit operator bool (RaycastHit2D hit) => hit.collider;
	}

	public struct LayerMask
	{
		public int value;
		static string[] layers;

		public static implicit operator int (LayerMask mask) => mask.value;
		public static implicit operator LayerMask (int value) => new LayerMask { value = value };

		/// <summary>Reads the layer names from ProjectSettings/TagManager.asset, as Unity keeps them.</summary>
		public static int NameToLayer (string layerName)
		{
			layers ??= File.ReadLines (Path.Combine (AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
				.SkipWhile (line => line.Trim () != "layers:").Skip (1)
				.TakeWhile (line => line.TrimStart ().StartsWith ("-"))
				.Select (line => line.Trim ().TrimStart ('-').Trim ()).ToArray ();
			return Array.IndexOf (layers, layerName);
		}
	}

	public static class Physics2D
	{
		const float gravity = -9.81f;
		internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)> ();

		internal static List<Collider2D> Colliders () =>
			Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<Collider2D> ()).Where (c => c.enabled).ToList ();

		internal static bool Overlap (Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D circle)
				return OverlapShape (b, a.center, circle.radius, Vector2.zero);
			return OverlapShape (b, a.center, 0, a.extents);
		}

		// Does the collider touch the box of half size extents grown by radius around center?
		internal static bool OverlapShape (Collider2D c, Vector2 center, float radius, Vector2 extents)
		{
			Vector2 d = c.center - center;
			if (c is CircleCollider2D circle) {
				// The point of the box nearest the circle's centre.
				var nearest = new Vector2 (Mathf.Clamp (d.x, -extents.x, extents.x), Mathf.Clamp (d.y, -extents.y, extents.y));
				return (d - nearest).magnitude <= circle.radius + radius;
			}
			Vector2 e = c.extents + extents;
			var inside = new Vector2 (Mathf.Clamp (d.x, -e.x, e.x), Mathf.Clamp (d.y, -e.y, e.y));
			return (d - inside).magnitude <= radius;
		}

		static bool InMask (Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

		public static Collider2D OverlapCircle (Vector2 point, float radius, int layerMask = -5) =>
			Colliders ().FirstOrDefault (c => InMask (c, layerMask) && OverlapShape (c, point, radius, Vector2.zero));

		public static RaycastHit2D Linecast (Vector2 start, Vector2 end, int layerMask = -5)
		{
			var hit = Colliders ().FirstOrDefault (c => InMask (c, layerMask) && Crosses (c, start, end));
			return new RaycastHit2D { collider = hit };
		}

		// Clips the segment to the collider's box (slab test); a circle then also needs its nearest point within radius.
		static bool Crosses (Collider2D c, Vector2 start, Vector2 end)
		{
			Vector2 d = end - start, e = c.extents;
			float enter = 0, exit = 1;
			float[] from = { start.x - c.center.x, start.y - c.center.y }, dir = { d.x, d.y }, half = { e.x, e.y };
			for (int i = 0; i < 2; i++) {
				if (Math.Abs (dir[i]) < 1e-6f) {
					if (Math.Abs (from[i]) > half[i])
						return false;
					continue;
				}
				float t1 = (-half[i] - from[i]) / dir[i], t2 = (half[i] - from[i]) / dir[i];
				enter = Math.Max (enter, Math.Min (t1, t2));
				exit = Math.Min (exit, Math.Max (t1, t2));
			}
			if (enter > exit)
				return false;
			if (c is not CircleCollider2D circle)
				return true;
			float along = d.magnitude < 1e-6f ? 0 : Mathf.Clamp (((c.center.x - start.x) * d.x + (c.center.y - start.y) * d.y) / (d.x * d.x + d.y * d.y), 0, 1);
			return ((start + d * along) - c.center).magnitude <= circle.radius;
		}

		/// <summary>
		/// One physics step: dynamic bodies move, then overlaps that began or ended send the enter and
		/// exit messages, collisions or triggers, to the scripts of both objects.
		/// </summary>
		internal static void Step ()
		{
			var colliders = Colliders ();
			foreach (var body in Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<Rigidbody2D> ()).ToList ())
				if (!body.isKinematic) {
					body.velocity.y += gravity * body.gravityScale * Time.fixedDeltaTime;
					body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
					Land (body, colliders);
				}
			var now = new HashSet<(Collider2D, Collider2D)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					if (a.gameObject != b.gameObject && (a.attachedRigidbody || b.attachedRigidbody) && Overlap (a, b))
						now.Add ((a, b));
				}
			foreach (var pair in contacts.Except (now).ToList ())
				Notify (pair, "Exit");
			foreach (var pair in now.Except (contacts).ToList ())
				Notify (pair, "Enter");
			contacts.Clear ();
			contacts.UnionWith (now);
		}

		// A falling body that sinks into a wall, a collider without a body, is set on top of it.
		static void Land (Rigidbody2D body, List<Collider2D> colliders)
		{
			foreach (var own in colliders.Where (c => c.gameObject == body.gameObject && !c.isTrigger))
				foreach (var wall in colliders.Where (c => !c.isTrigger && !c.attachedRigidbody && c.center.y < own.center.y))
					if (body.velocity.y <= 0 && Overlap (own, wall)) {
						body.transform.position += new Vector3 (0, wall.center.y + wall.extents.y - (own.center.y - own.extents.y));
						body.velocity.y = 0;
					}
		}

		static void Notify ((Collider2D a, Collider2D b) pair, string phase)
		{
			if (pair.a.isTrigger || pair.b.isTrigger) {
				Engine.SendToObject (pair.a.gameObject, "OnTrigger" + phase + "2D", pair.b);
				Engine.SendToObject (pair.b.gameObject, "OnTrigger" + phase + "2D", pair.a);
			} else {
				Engine.SendToObject (pair.a.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = pair.b.gameObject });
				Engine.SendToObject (pair.b.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = pair.a.gameObject });
			}
		}
	}
}
