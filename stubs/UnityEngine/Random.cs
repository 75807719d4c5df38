// Stand-in for Unity: UnityEngine.Random, a seeded xorshift128 generator (same seed, same sequence).
using System;

namespace UnityEngine
{
	public static class Random
	{
		public struct State
		{
			internal uint x, y, z, w;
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
			get { return new State { x = x, y = y, z = z, w = w }; }
			set { x = value.x; y = value.y; z = value.z; w = value.w; }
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
		static float value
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
