// Stand-in for the Unity engine: global pseudo-random number source.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static int theSeed = Environment.TickCount;
		private static System.Random theGenerator = new System.Random(theSeed);

		public static int seed
		{
			get { return theSeed; }
			set { theSeed = value; theGenerator = new System.Random(value); }
		}

		// Uniform in [0, 1], both ends included.
		public static float value { get { return theGenerator.Next(0, 16777217) / 16777216f; } }

		// Uniform in [min, max], both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// Uniform in [min, max): min included, max excluded; min when they are equal.
		public static int Range(int min, int max)
		{
			if (max > min) return (int)(min + theGenerator.NextInt64((long)max - min));
			if (max < min) return (int)(min - theGenerator.NextInt64((long)min - max));
			return min;
		}
	}
}
