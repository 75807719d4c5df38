// Stand-in for Unity: UnityEngine.Random, a seeded xorshift128 generator (same seed, same sequence).
using System;

namespace UnityEngine
{
	public static class Random
	{
		[Serializable]
		public struct State
		{
			[SerializeField] int s0;
			[SerializeField] int s1;
			[SerializeField] int s2;
			[SerializeField] int s3;

			internal State(uint a, uint b, uint c, uint d) { s0 = (int)a; s1 = (int)b; s2 = (int)c; s3 = (int)d; }

			internal uint this[int i]
			{
				get { return (uint)(i == 0 ? s0 : i == 1 ? s1 : i == 2 ? s2 : s3); }
			}
		}

		static uint x, y, z, w;

		static Random()
		{
			InitState(Environment.TickCount);
		}

		// for EngineLoop.Reset: a fresh, repeatable sequence
		internal static void Reset()
		{
			InitState(0);
		}

		public static void InitState(int seed)
		{
			x = (uint)seed;
			y = x * 1812433253u + 1u;
			z = y * 1812433253u + 1u;
			w = z * 1812433253u + 1u;
		}

		public static State state
		{
			get { return new State(x, y, z, w); }
			set { x = value[0]; y = value[1]; z = value[2]; w = value[3]; }
		}

		static uint Next()
		{
			uint t = x ^ (x << 11);
			x = y;
			y = z;
			z = w;
			w = w ^ (w >> 19) ^ t ^ (t >> 8);
			return w;
		}

		// [0, 1] inclusive
		public static float value
		{
			get { return (Next() & 0x7FFFFFu) / 8388607f; }
		}

		// max exclusive
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (min < max)
				return (int)(min + (long)(Next() % (ulong)((long)max - min)));
			return (int)(min - (long)(Next() % (ulong)((long)min - max)));
		}

		// max inclusive
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
