// Stand-in for Unity's Random (engine not available here): a seedable xorshift128 generator,
// reset to a fixed seed by EngineHost.Reset so runs repeat exactly.
using System;

namespace UnityEngine
{
	public static class Random
	{
		internal const int DefaultSeed = 12345;

		private static uint s_x, s_y, s_z, s_w;

		static Random() { Reseed(DefaultSeed); }

		internal static void Reseed(int newSeed)
		{
			s_x = (uint)newSeed;
			s_y = s_x * 1812433253u + 1u;
			s_z = s_y * 1812433253u + 1u;
			s_w = s_z * 1812433253u + 1u;
		}

		private static uint Next()
		{
			uint t = s_x ^ (s_x << 11);
			s_x = s_y; s_y = s_z; s_z = s_w;
			s_w = s_w ^ (s_w >> 19) ^ t ^ (t >> 8);
			return s_w;
		}

		/// <summary>[0, 1] inclusive.</summary>
		public static float value => (Next() & 0x7FFFFFu) / 8388607f;

		/// <summary>[min, max] inclusive.</summary>
		public static float Range(float min, float max) => min + (max - min) * value;

		/// <summary>[min, max) exclusive; min when max &lt;= min.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return min + (int)(Next() % (uint)(max - min));
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}
	}
}
