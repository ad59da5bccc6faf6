// Stand-in for UnityEngine.PolygonCollider2D: one or more closed paths of points.
using System.Collections.Generic;

namespace UnityEngine
{
	public class PolygonCollider2D : Collider2D
	{
		/// <summary>
		/// Starts with no paths (pathCount 0, points empty), unlike Unity, where a new collider
		/// gets a default shape.
		/// </summary>
		List<Vector2[]> paths = new List<Vector2[]>();

		// The first path.
		public Vector2[] points
		{
			get { return paths.Count > 0 ? (Vector2[])paths[0].Clone() : new Vector2[0]; }
			set
			{
				paths.Clear();
				paths.Add((Vector2[])value.Clone());
			}
		}

		public int pathCount
		{
			get { return paths.Count; }
			set
			{
				while (paths.Count > value)
				{
					paths.RemoveAt(paths.Count - 1);
				}
				while (paths.Count < value)
				{
					paths.Add(new Vector2[0]);
				}
			}
		}

		public Vector2[] GetPath(int index)
		{
			return (Vector2[])paths[index].Clone();
		}

		public void SetPath(int index, Vector2[] points)
		{
			paths[index] = (Vector2[])points.Clone();
		}

		internal override Shape2D WorldShape()
		{
			List<Vector2[]> world = new List<Vector2[]>();
			foreach (Vector2[] path in paths)
			{
				Vector2[] w = new Vector2[path.Length];
				for (int i = 0; i < path.Length; i++)
				{
					w[i] = ToWorld(path[i]);
				}
				world.Add(w);
			}
			return Shape2D.Paths(world, true);
		}
	}
}
