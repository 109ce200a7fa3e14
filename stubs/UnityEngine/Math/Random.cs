// Stand-in for UnityEngine.Random (engine maths, not rebuilt).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int s_seed = Environment.TickCount;
		static System.Random s_rng = new System.Random(s_seed);

		// Setting the seed restarts the sequence, so the same seed gives the same numbers.
		public static int seed
		{
			get { return s_seed; }
			set
			{
				s_seed = value;
				s_rng = new System.Random(value);
			}
		}

		// 0..1, both ends included.
		public static float value
		{
			get { return s_rng.Next(0, 16777217) / 16777216f; }
		}

		// min..max, both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min included, max excluded; min when they are equal; swapped when max < min.
		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			if (max < min)
			{
				int t = min;
				min = max;
				max = t;
			}
			return (int)(min + (long)(s_rng.NextDouble() * ((long)max - min)));
		}

		// Old name of Range.
		public static int RandomRange(int min, int max)
		{
			return Range(min, max);
		}

		// A point on the sphere of radius 1, evenly spread.
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f);
				double angle = s_rng.NextDouble() * 2.0 * Math.PI;
				float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
				return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
			}
		}
	}
}
