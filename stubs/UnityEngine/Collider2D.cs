// Stand-in for UnityEngine.Collider2D: the base of the 2D colliders; each gives its shape in world space for the Physics2D queries.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		// A shape exists only while the collider is enabled on an active object, as in Unity.
		internal bool InWorld
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}

		// The world box around the shape.
		public Bounds bounds
		{
			get
			{
				Shape2D s = WorldShape();
				return new Bounds(new Vector3((s.min.x + s.max.x) / 2, (s.min.y + s.max.y) / 2, transform.position.z), new Vector3(s.max.x - s.min.x, s.max.y - s.min.y, 0));
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			return InWorld && WorldShape().Contains(point);
		}

		// The shape in world space: the base has none.
		internal virtual Shape2D WorldShape()
		{
			return Shape2D.Paths(new List<Vector2[]>(), false);
		}

		// A local point of the collider, offset included, in world space.
		internal Vector2 ToWorld(Vector2 local)
		{
			return transform.TransformPoint(local + offset);
		}
	}
}
