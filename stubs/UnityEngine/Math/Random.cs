// Stand-in for UnityEngine.Random: a static random source, seeded from the clock at start.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        // 0..1, both ends included.
        public static float value => _random.NextInt64(0, (1L << 24) + 1) / (float)(1 << 24);

        // min included, max included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // min included, max excluded; min when they are equal.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (minInclusive < maxExclusive)
            {
                return (int)_random.NextInt64(minInclusive, maxExclusive);
            }
            return (int)_random.NextInt64(maxExclusive + 1L, minInclusive + 1L);
        }

        // A point inside or on the sphere of radius 1.
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }
    }
}
