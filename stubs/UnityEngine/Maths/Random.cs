// Stand-in for Unity's Random: real pseudo-random numbers from System.Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Numbers come from System.Random, so a seed given to InitState yields other sequences
        /// than Unity's xorshift generator.
        /// </summary>
        private static System.Random s_Generator = new System.Random();

        public static void InitState(int seed)
        {
            s_Generator = new System.Random(seed);
        }

        // In [0, 1], both ends included, as in Unity.
        public static float value
        {
            get { return (float)(s_Generator.Next() / (double)(int.MaxValue - 1)); }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (minInclusive < maxExclusive)
            {
                return s_Generator.Next(minInclusive, maxExclusive);
            }
            return s_Generator.Next(maxExclusive + 1, minInclusive + 1);
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                double phi = s_Generator.NextDouble() * 2.0 * Math.PI;
                float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * (float)Math.Cos(phi), r * (float)Math.Sin(phi), z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double phi = s_Generator.NextDouble() * 2.0 * Math.PI;
                float r = (float)Math.Sqrt(value);
                return new Vector2(r * (float)Math.Cos(phi), r * (float)Math.Sin(phi));
            }
        }
    }
}
