// Stand-in for Unity's UnityEngine.Random (math): static random numbers over System.Random, seedable via InitState.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        /// <summary>
        /// The same seed yields numbers that differ from Unity's for that seed, since this stub
        /// draws from System.Random.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }

        // Inclusive [0, 1]: System.Random.Next() returns 0 .. int.MaxValue - 1.
        public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return rng.Next(minInclusive, maxExclusive);
            if (minInclusive == maxExclusive) return minInclusive;
            return minInclusive - rng.Next(0, minInclusive - maxExclusive);
        }
    }
}
