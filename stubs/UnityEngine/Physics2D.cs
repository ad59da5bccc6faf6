// Stand-in for UnityEngine.Physics2D: the 2D queries over the shapes of the colliders in the scene, and the fixed step
// that moves the rigidbodies and sends the trigger messages (no collision solver, no collision messages).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		static HashSet<long> ignoredPairs = new HashSet<long>();

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
		{
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		// Every collider the ray meets, nearest first.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
		{
			Vector2 dir = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders(layerMask, minDepth, maxDepth))
			{
				float d;
				Vector2 normal;
				if (c.WorldShape().Raycast(origin, dir, distance, out d, out normal))
				{
					Vector2 point = origin + dir * d;
					hits.Add(new RaycastHit2D(c, point, normal, point, d, Fraction(d, distance)));
				}
			}
			return ByDistance(hits);
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
		{
			return Raycast(start, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth);
		}

		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
		{
			return RaycastAll(start, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth);
		}

		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
		{
			RaycastHit2D[] hits = CircleCastAll(origin, radius, direction, distance, layerMask, minDepth, maxDepth);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		// Every collider a circle moved along the ray touches, nearest first.
		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
		{
			Vector2 dir = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders(layerMask, minDepth, maxDepth))
			{
				float d;
				Vector2 point, normal;
				if (c.WorldShape().CircleCast(origin, radius, dir, distance, out d, out point, out normal))
				{
					hits.Add(new RaycastHit2D(c, point, normal, origin + dir * d, d, Fraction(d, distance)));
				}
			}
			return ByDistance(hits);
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
		{
			return First(OverlapCircleAll(point, radius, layerMask, minDepth, maxDepth));
		}

		// The colliders overlapping the circle, lowest z first.
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in Colliders(layerMask, minDepth, maxDepth))
			{
				if (c.WorldShape().OverlapsCircle(point, radius))
				{
					found.Add(c);
				}
			}
			return ByDepth(found);
		}

		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
		{
			return First(OverlapAreaAll(pointA, pointB, layerMask, minDepth, maxDepth));
		}

		// The colliders overlapping the axis-aligned box with corners pointA and pointB, lowest z first.
		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
		{
			Vector2[] box =
			{
				new Vector2(pointA.x, pointA.y),
				new Vector2(pointB.x, pointA.y),
				new Vector2(pointB.x, pointB.y),
				new Vector2(pointA.x, pointB.y)
			};
			return OverlapPolygon(box, layerMask, minDepth, maxDepth);
		}

		// The colliders overlapping the box of the given size around point, turned by angle degrees, lowest z first.
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
		{
			float rad = angle * Mathf.Deg2Rad;
			Vector2 ax = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * (size.x / 2);
			Vector2 ay = new Vector2(-Mathf.Sin(rad), Mathf.Cos(rad)) * (size.y / 2);
			Vector2[] box = { point - ax - ay, point + ax - ay, point + ax + ay, point - ax + ay };
			return OverlapPolygon(box, layerMask, minDepth, maxDepth);
		}

		// Only kept: no collisions are simulated between the pair.
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
		{
			if (ignore)
			{
				ignoredPairs.Add(PairKey(collider1, collider2));
			}
			else
			{
				ignoredPairs.Remove(PairKey(collider1, collider2));
			}
		}

		public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			return ignoredPairs.Contains(PairKey(collider1, collider2));
		}

		// One fixed step of the given length: each rigidbody in the scene goes where MovePosition sent
		// it, or else moves by its velocity (nothing stops or pushes it), then the trigger messages are
		// sent. The frame loop calls this once per fixed step.
		// Seconds a rigidbody keeps still before it sleeps (Unity's default).
		public static float timeToSleep = 0.5f;

		public static bool Simulate(float step)
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				body.Step(step);
			}
			SendTriggerMessages();
			return true;
		}

		// Trigger contacts of the last step, by pair.
		static Dictionary<long, Collider2D[]> s_Triggers = new Dictionary<long, Collider2D[]>();

		// Unity's trigger rules: two enabled colliders on active objects whose shapes overlap, at least one a
		// trigger, at least one attached to a Rigidbody2D (on its object or a parent) and not both to the same one,
		// the pair not ignored. OnTriggerEnter2D when a contact begins, OnTriggerStay2D at each later step while a
		// rigidbody of the pair is awake, OnTriggerExit2D when it ends (also when a collider goes away), to both sides.
		static void SendTriggerMessages()
		{
			List<Collider2D> all = new List<Collider2D>();
			List<Rigidbody2D> bodies = new List<Rigidbody2D>();
			List<Shape2D> shapes = new List<Shape2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (c.InWorld)
				{
					all.Add(c);
					bodies.Add(c.GetComponentInParent<Rigidbody2D>());
					shapes.Add(null);
				}
			}
			Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
			HashSet<long> asleep = new HashSet<long>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || (bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || ignoredPairs.Contains(PairKey(a, b)))
					{
						continue;
					}
					shapes[i] = shapes[i] ?? a.WorldShape();
					shapes[j] = shapes[j] ?? b.WorldShape();
					if (shapes[i].Overlaps(shapes[j]))
					{
						now[PairKey(a, b)] = new Collider2D[] { a, b };
						if ((bodies[i] == null || bodies[i].IsSleeping()) && (bodies[j] == null || bodies[j].IsSleeping()))
						{
							asleep.Add(PairKey(a, b));
						}
					}
				}
			}
			Dictionary<long, Collider2D[]> before = s_Triggers;
			s_Triggers = now;
			foreach (KeyValuePair<long, Collider2D[]> pair in now)
			{
				if (!before.ContainsKey(pair.Key))
				{
					Message("OnTriggerEnter2D", pair.Value);
				}
				else if (!asleep.Contains(pair.Key))
				{
					Message("OnTriggerStay2D", pair.Value);
				}
			}
			foreach (KeyValuePair<long, Collider2D[]> pair in before)
			{
				if (!now.ContainsKey(pair.Key))
				{
					Message("OnTriggerExit2D", pair.Value);
				}
			}
		}

		// To each side that is still there, with the other collider: the collider's object, and its rigidbody's
		// object when that is another.
		static void Message(string name, Collider2D[] pair)
		{
			for (int i = 0; i < 2; i++)
			{
				Collider2D self = pair[i], other = pair[1 - i];
				if (!Object.IsAlive(self))
				{
					continue;
				}
				EngineLoop.SendPhysicsMessage(self.gameObject, name, other);
				Rigidbody2D body = self.GetComponentInParent<Rigidbody2D>();
				if (body != null && body.gameObject != self.gameObject)
				{
					EngineLoop.SendPhysicsMessage(body.gameObject, name, other);
				}
			}
		}

		static Collider2D[] OverlapPolygon(Vector2[] poly, int layerMask, float minDepth, float maxDepth)
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in Colliders(layerMask, minDepth, maxDepth))
			{
				if (c.WorldShape().OverlapsPolygon(poly))
				{
					found.Add(c);
				}
			}
			return ByDepth(found);
		}

		// The colliders in the scene with a shape, on a layer in the mask, with z between the depths.
		static List<Collider2D> Colliders(int layerMask, float minDepth, float maxDepth)
		{
			List<Collider2D> result = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.InWorld || (layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				float z = c.transform.position.z;
				if (z >= minDepth && z <= maxDepth)
				{
					result.Add(c);
				}
			}
			return result;
		}

		static float Fraction(float d, float distance)
		{
			return float.IsInfinity(distance) || distance <= 0 ? 0 : d / distance;
		}

		static RaycastHit2D[] ByDistance(List<RaycastHit2D> hits)
		{
			RaycastHit2D[] sorted = hits.ToArray();
			float[] keys = new float[sorted.Length];
			for (int i = 0; i < sorted.Length; i++)
			{
				keys[i] = sorted[i].distance;
			}
			System.Array.Sort(keys, sorted);
			return sorted;
		}

		static Collider2D[] ByDepth(List<Collider2D> found)
		{
			Collider2D[] sorted = found.ToArray();
			float[] keys = new float[sorted.Length];
			for (int i = 0; i < sorted.Length; i++)
			{
				keys[i] = sorted[i].transform.position.z;
			}
			System.Array.Sort(keys, sorted);
			return sorted;
		}

		static Collider2D First(Collider2D[] found)
		{
			return found.Length > 0 ? found[0] : null;
		}

		static long PairKey(Collider2D a, Collider2D b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}
	}
}
