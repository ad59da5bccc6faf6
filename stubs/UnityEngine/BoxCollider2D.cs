// Stand-in for UnityEngine.BoxCollider2D: a rectangle of the given size around its offset.
using System.Collections.Generic;

namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Shape2D WorldShape()
		{
			Vector2 h = size / 2;
			Vector2[] corners =
			{
				ToWorld(new Vector2(-h.x, -h.y)),
				ToWorld(new Vector2(h.x, -h.y)),
				ToWorld(new Vector2(h.x, h.y)),
				ToWorld(new Vector2(-h.x, h.y))
			};
			return Shape2D.Paths(new List<Vector2[]> { corners }, true);
		}
	}
}
