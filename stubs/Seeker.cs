// Stand-in for the A* Pathfinding Project (not its code): a Seeker runs A* over a grid of unit cells
// that avoids the level's walls, the non-trigger colliders of objects without a Rigidbody2D.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate (Path p);

	public class Path
	{
		public List<Vector3> vectorPath = new List<Vector3> ();
		public bool error;
	}

	public class Seeker : MonoBehaviour
	{
		/// <summary>Finds the path at once and hands it to callback; error is set when no way exists.</summary>
		public Path StartPath (Vector3 start, Vector3 end, OnPathDelegate callback = null)
		{
			var walls = Physics2D.Colliders ().Where (c => !c.isTrigger && !c.attachedRigidbody).ToList ();
			(int x, int y) from = Cell (start), to = Cell (end);
			var points = walls.SelectMany (w => new[] { w.center - w.extents, w.center + w.extents }).Concat (new Vector2[] { start, end }).ToList ();
			int minX = (int)MathF.Floor (points.Min (p => p.x)) - 2, maxX = (int)MathF.Ceiling (points.Max (p => p.x)) + 2;
			int minY = (int)MathF.Floor (points.Min (p => p.y)) - 2, maxY = (int)MathF.Ceiling (points.Max (p => p.y)) + 2;
			bool Open ((int x, int y) c) => c == from || c == to ||
				(c.x >= minX && c.x <= maxX && c.y >= minY && c.y <= maxY && !walls.Any (w => Physics2D.OverlapShape (w, new Vector2 (c.x, c.y), 0, new Vector2 (0.45f, 0.45f))));

			var cameFrom = new Dictionary<(int, int), (int x, int y)> { [from] = from };
			var cost = new Dictionary<(int, int), int> { [from] = 0 };
			var open = new PriorityQueue<(int x, int y), int> ();
			open.Enqueue (from, 0);
			while (open.TryDequeue (out var cell, out _) && cell != to)
				foreach (var next in new[] { (cell.x + 1, cell.y), (cell.x - 1, cell.y), (cell.x, cell.y + 1), (cell.x, cell.y - 1) }) {
					if (cost.ContainsKey (next) || !Open (next))
						continue;
					cost[next] = cost[cell] + 1;
					cameFrom[next] = cell;
					open.Enqueue (next, cost[next] + Math.Abs (to.x - next.Item1) + Math.Abs (to.y - next.Item2));
				}

			var path = new Path { error = !cameFrom.ContainsKey (to) };
			if (!path.error) {
				for (var c = cameFrom[to]; c != from; c = cameFrom[c])
					path.vectorPath.Insert (0, new Vector3 (c.x, c.y));
				path.vectorPath.Insert (0, start);
				path.vectorPath.Add (end);
			}
			callback?.Invoke (path);
			return path;
		}

		static (int, int) Cell (Vector3 p) => ((int)MathF.Round (p.x), (int)MathF.Round (p.y));
	}
}
