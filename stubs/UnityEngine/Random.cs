// Stand-in for UnityEngine.Random over System.Random, seeded by the PROGRAM_SEED setting (default 12345).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = Create();

        private static System.Random Create()
        {
            var text = Environment.GetEnvironmentVariable("PROGRAM_SEED");
            return new System.Random(int.TryParse(text, out var seed) ? seed : 12345);
        }

        internal static void Reset() => _random = Create();

        public static void InitState(int seed) => _random = new System.Random(seed);

        /// <summary>Integer in [min, max) (max when min == max).</summary>
        public static int Range(int min, int max) => min >= max ? min : _random.Next(min, max);

        /// <summary>Float in [min, max].</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => (float) _random.NextDouble();

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = insideUnitSphere;
                    if (v.sqrMagnitude > 1E-06f) return v.normalized;
                }
            }
        }

        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }
}
