// Stand-in for UnityEngine.Random: a seeded xorshift128 generator with Unity's Range rules (int max exclusive, float max inclusive).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static uint s_X;
		static uint s_Y;
		static uint s_Z;
		static uint s_W;
		static int s_Seed;

		static Random()
		{
			InitState(Environment.TickCount);
		}

		public static void InitState(int seed)
		{
			s_Seed = seed;
			s_X = (uint)seed;
			s_Y = s_X * 1812433253u + 1u;
			s_Z = s_Y * 1812433253u + 1u;
			s_W = s_Z * 1812433253u + 1u;
		}

		// The generator's whole state, to be read and put back.
		public struct State
		{
			internal uint x, y, z, w;
			internal int seed;
		}

		public static State state
		{
			get { return new State { x = s_X, y = s_Y, z = s_Z, w = s_W, seed = s_Seed }; }
			set { s_X = value.x; s_Y = value.y; s_Z = value.z; s_W = value.w; s_Seed = value.seed; }
		}

		// The old API: reading gives the last seed set, writing reseeds like InitState.
		public static int seed
		{
			get { return s_Seed; }
			set { InitState(value); }
		}

		static uint NextUInt()
		{
			uint t = s_X ^ (s_X << 11);
			s_X = s_Y;
			s_Y = s_Z;
			s_Z = s_W;
			s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
			return s_W;
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			float t = value;
			return minInclusive + (maxInclusive - minInclusive) * t;
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive)
			{
				return (int)(minInclusive + (long)(NextUInt() % (uint)((long)maxExclusive - minInclusive)));
			}
			if (minInclusive > maxExclusive)
			{
				return (int)(minInclusive - (long)(NextUInt() % (uint)((long)minInclusive - maxExclusive)));
			}
			return minInclusive;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * Mathf.PI * 2f;
				float radius = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f);
				float angle = value * Mathf.PI * 2f;
				float ring = Mathf.Sqrt(1f - z * z);
				float radius = (float)Math.Pow(value, 1.0 / 3.0);
				return new Vector3(Mathf.Cos(angle) * ring * radius, Mathf.Sin(angle) * ring * radius, z * radius);
			}
		}
	}
}
