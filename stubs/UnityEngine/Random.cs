// Stand-in for the Unity engine: random numbers (Random), backed by System.Random; InitState sets the seed.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>
        /// The same seed gives a different sequence from Unity's, because numbers come from
        /// System.Random.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }

        public static float value => rng.Next(0x1000001) / 16777216f;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return (int)(minInclusive + rng.NextInt64((long)maxExclusive - minInclusive));
            if (minInclusive > maxExclusive) return (int)(minInclusive - rng.NextInt64((long)minInclusive - maxExclusive));
            return minInclusive;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float r = (float)Math.Sqrt(value), t = value * 2f * Mathf.PI;
                return new Vector2(r * Mathf.Cos(t), r * Mathf.Sin(t));
            }
        }

        public static Quaternion rotation
        {
            get
            {
                float u = value, v = value * 2f * Mathf.PI, t = value * 2f * Mathf.PI;
                float p = (float)Math.Sqrt(1f - u), q = (float)Math.Sqrt(u);
                return new Quaternion(p * Mathf.Sin(v), p * Mathf.Cos(v), q * Mathf.Sin(t), q * Mathf.Cos(t));
            }
        }
    }
}
