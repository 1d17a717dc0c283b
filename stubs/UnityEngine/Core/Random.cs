// Stand-in for the Unity engine: Random, a seeded sequence (reset by Engine.Reset, so runs repeat).
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static int sSeed;
		private static System.Random sRandom = new System.Random(0);

		public static int seed {
			get { return sSeed; }
			set { InitState(value); }
		}

		public static void InitState(int seed) {
			sSeed = seed;
			sRandom = new System.Random(seed);
		}

		// From 0 to 1.
		public static float value { get { return (float)sRandom.NextDouble(); } }

		// From min to max.
		public static float Range(float min, float max) {
			return min + (float)sRandom.NextDouble() * (max - min);
		}

		// From min up to, but not including, max (min when max is not above it).
		public static int Range(int min, int max) {
			return max > min ? sRandom.Next(min, max) : min;
		}
	}
}
