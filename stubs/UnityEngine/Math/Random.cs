// Stand-in for Unity's static UnityEngine.Random: one shared System.Random (InitState(seed) makes a
// run repeatable); int Range excludes its max, float Range includes it; value, points in/on the unit
// circle and sphere.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        const long FloatSteps = 1L << 24;

        /// <summary>Restarts the sequence from seed: the same seed gives the same numbers.</summary>
        public static void InitState(int seed) => rng = new System.Random(seed);

        /// <summary>A float in 0..1, both ends included.</summary>
        public static float value => (float)(rng.NextInt64(0, FloatSteps + 1) / (double)FloatSteps);

        /// <summary>An int from minInclusive up to but not including maxExclusive (min when they are equal).</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return rng.Next(minInclusive, maxExclusive);
            if (minInclusive == maxExclusive) return minInclusive;
            return rng.Next(maxExclusive + 1, minInclusive + 1);
        }

        /// <summary>A float from minInclusive to maxInclusive, both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            float v = minInclusive + (maxInclusive - minInclusive) * value;
            return Math.Clamp(v, Math.Min(minInclusive, maxInclusive), Math.Max(minInclusive, maxInclusive));
        }

        /// <summary>A point uniformly inside the circle of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = rng.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(value);
                return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
            }
        }

        /// <summary>A point uniformly on the sphere of radius 1.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                double z = rng.NextDouble() * 2.0 - 1.0, angle = rng.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(1.0 - z * z);
                return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
            }
        }

        /// <summary>A point uniformly inside the sphere of radius 1.</summary>
        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Cbrt(value);
    }
}
