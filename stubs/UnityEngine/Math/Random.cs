// Stand-in for the Unity engine: UnityEngine.Random, one seeded generator for the whole game.
namespace UnityEngine
{
    public static class Random
    {
        private const int FixedSeed = 12345;
        private static System.Random rng = new System.Random(FixedSeed);

        /// <summary>Back to the fixed seed, so that each run or test draws the same numbers.</summary>
        internal static void ResetState() { rng = new System.Random(FixedSeed); }

        /// <summary>A whole number from min up to max, max excluded; min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (max > min) return rng.Next(min, max);
            if (max == min) return min;
            return min - rng.Next(min - max);
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * Value(); }

        /// <summary>A point inside (or on) the sphere of radius 1.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var p = new Vector3(Value() * 2f - 1f, Value() * 2f - 1f, Value() * 2f - 1f);
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }

        // 0..1 with both ends reachable.
        private static float Value() { return (float)(rng.Next(0, 16777217) / 16777216.0); }
    }
}
