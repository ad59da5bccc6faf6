// Stand-in for UnityEngine.RaycastHit2D: what a Physics2D cast hit; true as a bool when it hit something.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		Collider2D hitCollider;
		Vector2 hitPoint;
		Vector2 hitNormal;
		Vector2 hitCentroid;
		float hitDistance;
		float hitFraction;

		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, Vector2 centroid, float distance, float fraction)
		{
			hitCollider = collider;
			hitPoint = point;
			hitNormal = normal;
			hitCentroid = centroid;
			hitDistance = distance;
			hitFraction = fraction;
		}

		public Collider2D collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
		public Vector2 point { get { return hitPoint; } }
		public Vector2 normal { get { return hitNormal; } }
		// Where the cast shape's centre was when it hit: the point itself for a ray.
		public Vector2 centroid { get { return hitCentroid; } }
		public float distance { get { return hitDistance; } }
		public float fraction { get { return hitFraction; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}
}
