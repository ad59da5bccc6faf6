// Stand-in for UnityEngine.EdgeCollider2D: an open chain of line segments.
using System.Collections.Generic;

namespace UnityEngine
{
	public class EdgeCollider2D : Collider2D
	{
		/// <summary>
		/// Unity's EdgeCollider2D also has pointCount and edgeRadius, which are absent here.
		/// </summary>
		Vector2[] chain = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

		public Vector2[] points
		{
			get { return (Vector2[])chain.Clone(); }
			set { chain = (Vector2[])value.Clone(); }
		}

		internal override Shape2D WorldShape()
		{
			Vector2[] w = new Vector2[chain.Length];
			for (int i = 0; i < chain.Length; i++)
			{
				w[i] = ToWorld(chain[i]);
			}
			return Shape2D.Paths(new List<Vector2[]> { w }, false);
		}
	}
}
