// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): UnityEngine.Random, random numbers.
// Unlike Unity (seeded differently each run), the generator starts from a fixed seed (DefaultSeed) so runs repeat;
// InitState(seed) restarts it, and the host may call InitState(Random.DefaultSeed) when it resets between tests.
namespace UnityEngine
{
	public static class Random
	{
		// Host surface: the seed the generator starts with.
		public const int DefaultSeed = 12345;

		static readonly object gate = new object();
		static System.Random generator = new System.Random(DefaultSeed);

		// Restarts the sequence from the given seed.
		public static void InitState(int seed)
		{
			lock (gate) generator = new System.Random(seed);
		}

		// A float in [minInclusive, maxInclusive]; the two are swapped when min is greater.
		public static float Range(float minInclusive, float maxInclusive)
		{
			if (minInclusive > maxInclusive)
			{
				float t = minInclusive;
				minInclusive = maxInclusive;
				maxInclusive = t;
			}
			float result = (float)(minInclusive + (maxInclusive - (double)minInclusive) * NextInclusive());
			if (result > maxInclusive) result = maxInclusive;
			if (result < minInclusive) result = minInclusive;
			return result;
		}

		// An int in [minInclusive, maxExclusive): the maximum is never returned. Equal bounds give
		// minInclusive; when maxExclusive is smaller the result is in (maxExclusive, minInclusive].
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive == maxExclusive) return minInclusive;
			lock (gate)
			{
				if (minInclusive < maxExclusive)
					return (int)(minInclusive + (long)(generator.NextDouble() * ((long)maxExclusive - minInclusive)));
				return (int)(minInclusive - (long)(generator.NextDouble() * ((long)minInclusive - maxExclusive)));
			}
		}

		// A double in [0, 1] with both ends reachable.
		static double NextInclusive()
		{
			lock (gate) return generator.Next(0, int.MaxValue) / (double)(int.MaxValue - 1);
		}
	}
}
