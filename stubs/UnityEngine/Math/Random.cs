// Part of the Unity engine stand-in: UnityEngine.Random, deterministic (fixed default seed; the host calls Reset between runs).
namespace UnityEngine
{
    public sealed class Random
    {
        internal const int DefaultSeed = 12345;
        static int s_Seed = DefaultSeed;
        static System.Random s_Rng = new System.Random(DefaultSeed);

        internal static void Reset() { seed = DefaultSeed; }

        public static int seed
        {
            get { return s_Seed; }
            set { s_Seed = value; s_Rng = new System.Random(value); }
        }

        // 0..1, both ends included.
        public static float value { get { return (float)(s_Rng.Next() / (double)(int.MaxValue - 1)); } }

        // Both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min included, max excluded; min when they are equal; (max, min] when min > max.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return (int)(min + s_Rng.NextInt64((long)max - min));
            return (int)(min - s_Rng.NextInt64((long)min - max));
        }
    }
}
