// Stand-in for the Unity engine (UnityEngine): Random, backed by a System.Random that InitState reseeds.
namespace UnityEngine {

    public static class Random {
        static System.Random generator = new System.Random();

        // Reseeds the generator, so the same seed gives the same numbers.
        public static void InitState(int seed) {
            generator = new System.Random(seed);
        }

        // A number in 0..1, both ends included.
        public static float value {
            get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
        }

        // A number from minInclusive up to but not including maxExclusive; min when they are equal.
        public static int Range(int minInclusive, int maxExclusive) {
            if (maxExclusive > minInclusive) {
                return (int)(minInclusive + generator.NextInt64((long)maxExclusive - minInclusive));
            }
            if (maxExclusive < minInclusive) {
                // Reversed bounds: still min included and max left out.
                return (int)(minInclusive - generator.NextInt64((long)minInclusive - maxExclusive));
            }
            return minInclusive;
        }

        // A number from minInclusive to maxInclusive, both ends included.
        public static float Range(float minInclusive, float maxInclusive) {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }
    }
}
