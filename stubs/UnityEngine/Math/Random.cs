// Stand-in for the engine (UnityEngine): Random, a seedable random number source.

namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Random = new System.Random(s_Seed);

		/// <summary>Setting the seed restarts the sequence.</summary>
		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Random = new System.Random(value); }
		}

		/// <summary>0..1, both ends included.</summary>
		public static float value
		{
			get { return s_Random.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
		}

		/// <summary>min..max, both included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>min included, max excluded (min when they are equal).</summary>
		public static int Range(int min, int max)
		{
			if( min == max ) return min;
			if( min < max ) return (int)(min + (long)(s_Random.NextDouble() * ((long)max - min)));
			// Reversed bounds: max excluded, min included.
			return (int)(min - (long)(s_Random.NextDouble() * ((long)min - max)));
		}
	}
}
