// Stand-in for UnityEngine's Random: a seeded System.Random (EngineLoop.Reset re-seeds it, so runs repeat);
// Range(int, int) excludes max, Range(float, float) includes it.
namespace UnityEngine
{
    public static class Random
    {
        const int DefaultSeed = 12345;
        static System.Random s_Random = new System.Random(DefaultSeed);

        internal static void Reseed()
        {
            s_Random = new System.Random(DefaultSeed);
        }

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (max > min) return s_Random.Next(min, max);
            return max + 1 + s_Random.Next(0, min - max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        public static float value
        {
            get { return (float)s_Random.NextDouble(); }
        }
    }
}
