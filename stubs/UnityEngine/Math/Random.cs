// Stand-in for the Unity engine: Random (seeded pseudo-random numbers, re-seeded on Host.Reset and by InitState).
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Seeded with 0, and again on Host.Resetting, so each run repeats the same numbers; Unity
        /// seeds its generator differently at each start.
        /// </summary>
        private static System.Random _rng = new System.Random(0);

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Host.Resetting += () => InitState(0);
        }

        public static void InitState(int seed)
        {
            _rng = new System.Random(seed);
        }

        public static float value { get { return (float)_rng.NextDouble(); } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : _rng.Next(minInclusive, maxExclusive);
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (v.sqrMagnitude > 1f || v.sqrMagnitude < 1e-4f);
                return v.normalized;
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Cbrt(value); }
        }
    }
}
