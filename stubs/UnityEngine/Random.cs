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

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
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

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Random.NextDouble() * 2.0 * System.Math.PI;
                double r = System.Math.Sqrt(s_Random.NextDouble());
                return new Vector2((float)(r * System.Math.Cos(angle)), (float)(r * System.Math.Sin(angle)));
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
