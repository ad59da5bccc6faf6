// Stand-in helper for the Physics2D queries: a collider's shape in world space (a circle, closed polygons or open edge chains) and the tests run against it.
using System.Collections.Generic;

namespace UnityEngine
{
	internal class Shape2D
	{
		internal bool isCircle;
		internal Vector2 center;
		internal float radius;
		internal List<Vector2[]> paths;
		// Closed paths are polygons with an inside; open ones are edge chains.
		internal bool closed;
		internal Vector2 min, max;

		internal static Shape2D Circle(Vector2 center, float radius)
		{
			Shape2D s = new Shape2D();
			s.isCircle = true;
			s.center = center;
			s.radius = radius;
			s.min = center - new Vector2(radius, radius);
			s.max = center + new Vector2(radius, radius);
			return s;
		}

		internal static Shape2D Paths(List<Vector2[]> paths, bool closed)
		{
			Shape2D s = new Shape2D();
			s.paths = paths;
			s.closed = closed;
			bool any = false;
			foreach (Vector2[] path in paths)
			{
				foreach (Vector2 p in path)
				{
					s.min = any ? new Vector2(Mathf.Min(s.min.x, p.x), Mathf.Min(s.min.y, p.y)) : p;
					s.max = any ? new Vector2(Mathf.Max(s.max.x, p.x), Mathf.Max(s.max.y, p.y)) : p;
					any = true;
				}
			}
			return s;
		}

		// Calls back with each segment of the outline: closed paths wrap round to their first point.
		void Segments(System.Action<Vector2, Vector2> each)
		{
			foreach (Vector2[] path in paths)
			{
				int n = closed ? path.Length : path.Length - 1;
				for (int i = 0; i < n; i++)
				{
					each(path[i], path[(i + 1) % path.Length]);
				}
			}
		}

		// Inside the circle, or inside any closed path by the even-odd rule; edge chains have no inside.
		internal bool Contains(Vector2 p)
		{
			if (isCircle)
			{
				return (p - center).sqrMagnitude <= radius * radius;
			}
			if (!closed)
			{
				return false;
			}
			foreach (Vector2[] path in paths)
			{
				bool inside = false;
				for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
				{
					Vector2 a = path[i], b = path[j];
					if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
					{
						inside = !inside;
					}
				}
				if (inside)
				{
					return true;
				}
			}
			return false;
		}

		// The nearest point of the outline to p.
		internal Vector2 ClosestOnOutline(Vector2 p)
		{
			if (isCircle)
			{
				Vector2 d = p - center;
				return d.sqrMagnitude > 0 ? center + d.normalized * radius : center + new Vector2(radius, 0);
			}
			Vector2 best = p;
			float bestDist = float.PositiveInfinity;
			Segments((a, b) =>
			{
				Vector2 q = ClosestOnSegment(p, a, b);
				float dist = (q - p).sqrMagnitude;
				if (dist < bestDist)
				{
					bestDist = dist;
					best = q;
				}
			});
			return best;
		}

		internal bool OverlapsCircle(Vector2 c, float r)
		{
			if (isCircle)
			{
				return (c - center).sqrMagnitude <= (r + radius) * (r + radius);
			}
			if (Contains(c))
			{
				return true;
			}
			bool hit = false;
			Segments((a, b) =>
			{
				if ((ClosestOnSegment(c, a, b) - c).sqrMagnitude <= r * r)
				{
					hit = true;
				}
			});
			return hit;
		}

		// Overlap with another shape: its circle, each of its polygons, or each segment of its edge chains.
		internal bool Overlaps(Shape2D o)
		{
			if (o.isCircle)
			{
				return OverlapsCircle(o.center, o.radius);
			}
			if (max.x < o.min.x || o.max.x < min.x || max.y < o.min.y || o.max.y < min.y)
			{
				return false;
			}
			foreach (Vector2[] path in o.paths)
			{
				if (o.closed && OverlapsPolygon(path))
				{
					return true;
				}
				for (int i = 0; !o.closed && i < path.Length - 1; i++)
				{
					if (OverlapsPolygon(new Vector2[] { path[i], path[i + 1] }))
					{
						return true;
					}
				}
			}
			return false;
		}

		// Overlap with a polygon given by its corners in order.
		internal bool OverlapsPolygon(Vector2[] poly)
		{
			Shape2D other = Paths(new List<Vector2[]> { poly }, true);
			if (isCircle)
			{
				return other.OverlapsCircle(center, radius);
			}
			foreach (Vector2[] path in paths)
			{
				foreach (Vector2 p in path)
				{
					if (other.Contains(p))
					{
						return true;
					}
				}
			}
			foreach (Vector2 p in poly)
			{
				if (Contains(p))
				{
					return true;
				}
			}
			bool hit = false;
			Segments((a, b) =>
			{
				for (int i = 0; i < poly.Length && !hit; i++)
				{
					float t, u;
					if (SegmentsCross(a, b, poly[i], poly[(i + 1) % poly.Length], out t, out u))
					{
						hit = true;
					}
				}
			});
			return hit;
		}

		// The first point along the ray within maxDistance, as a distance with the surface normal there.
		// A ray that starts inside hits at once, facing back along the ray.
		internal bool Raycast(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
		{
			distance = 0;
			normal = -dir;
			if (Contains(origin))
			{
				return true;
			}
			if (dir == Vector2.zero)
			{
				return false;
			}
			float best = float.PositiveInfinity;
			Vector2 bestNormal = normal;
			if (isCircle)
			{
				float t;
				if (RayCircle(origin, dir, center, radius, out t))
				{
					best = t;
					bestNormal = (origin + dir * t - center).normalized;
				}
			}
			else
			{
				Segments((a, b) =>
				{
					float t;
					if (RaySegment(origin, dir, a, b, out t) && t < best)
					{
						best = t;
						Vector2 e = b - a;
						Vector2 n = new Vector2(-e.y, e.x).normalized;
						bestNormal = Vector2.Dot(n, dir) > 0 ? -n : n;
					}
				});
			}
			if (best > maxDistance)
			{
				return false;
			}
			distance = best;
			normal = bestNormal;
			return true;
		}

		// The first distance along the ray at which a circle of radius r moved from origin touches the
		// shape, with the touching point of the shape and the normal there. Touching at the start hits at once.
		internal bool CircleCast(Vector2 origin, float r, Vector2 dir, float maxDistance, out float distance, out Vector2 point, out Vector2 normal)
		{
			distance = 0;
			if (OverlapsCircle(origin, r))
			{
				point = Contains(origin) ? origin : ClosestOnOutline(origin);
				normal = point == origin ? -dir : (origin - point).normalized;
				return true;
			}
			point = origin;
			normal = -dir;
			if (dir == Vector2.zero)
			{
				return false;
			}
			float best = float.PositiveInfinity;
			float t;
			if (isCircle)
			{
				if (RayCircle(origin, dir, center, radius + r, out t))
				{
					best = t;
				}
			}
			else
			{
				// The swept circle first touches a segment where the ray meets the capsule around it.
				Segments((a, b) =>
				{
					float u;
					if (RayCircle(origin, dir, a, r, out u) && u < best) best = u;
					if (RayCircle(origin, dir, b, r, out u) && u < best) best = u;
					Vector2 e = b - a;
					if (e != Vector2.zero)
					{
						Vector2 n = new Vector2(-e.y, e.x).normalized * r;
						if (RaySegment(origin, dir, a + n, b + n, out u) && u < best) best = u;
						if (RaySegment(origin, dir, a - n, b - n, out u) && u < best) best = u;
					}
				});
			}
			if (best > maxDistance)
			{
				return false;
			}
			distance = best;
			Vector2 centroid = origin + dir * best;
			point = ClosestOnOutline(centroid);
			normal = centroid != point ? (centroid - point).normalized : -dir;
			return true;
		}

		static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 e = b - a;
			float len = e.sqrMagnitude;
			if (len == 0)
			{
				return a;
			}
			float t = Mathf.Clamp01(Vector2.Dot(p - a, e) / len);
			return a + e * t;
		}

		// The nearest t >= 0 where origin + dir * t (dir of unit length) is on the circle.
		static bool RayCircle(Vector2 origin, Vector2 dir, Vector2 c, float r, out float t)
		{
			Vector2 m = origin - c;
			float b = Vector2.Dot(m, dir);
			float k = m.sqrMagnitude - r * r;
			t = 0;
			if (k <= 0)
			{
				return true;
			}
			if (b > 0)
			{
				return false;
			}
			float disc = b * b - k;
			if (disc < 0)
			{
				return false;
			}
			t = -b - Mathf.Sqrt(disc);
			return true;
		}

		// The t >= 0 where origin + dir * t crosses segment ab.
		static bool RaySegment(Vector2 origin, Vector2 dir, Vector2 a, Vector2 b, out float t)
		{
			Vector2 e = b - a;
			float denom = Cross(dir, e);
			t = 0;
			if (denom == 0)
			{
				return false;
			}
			Vector2 d = a - origin;
			t = Cross(d, e) / denom;
			float u = Cross(d, dir) / denom;
			return t >= 0 && u >= 0 && u <= 1;
		}

		static bool SegmentsCross(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out float t, out float u)
		{
			Vector2 e = b - a, f = d - c;
			float denom = Cross(e, f);
			t = u = 0;
			if (denom == 0)
			{
				return false;
			}
			t = Cross(c - a, f) / denom;
			u = Cross(c - a, e) / denom;
			return t >= 0 && t <= 1 && u >= 0 && u <= 1;
		}

		static float Cross(Vector2 a, Vector2 b)
		{
			return a.x * b.y - a.y * b.x;
		}
	}
}
