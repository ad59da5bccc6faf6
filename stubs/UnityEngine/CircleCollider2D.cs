// Stand-in for UnityEngine.CircleCollider2D: a circle around its offset, scaled by the larger of the transform's x and y scale.
namespace UnityEngine
{
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Shape2D WorldShape()
		{
			Vector3 s = transform.lossyScale;
			return Shape2D.Circle(ToWorld(Vector2.zero), radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)));
		}
	}
}
