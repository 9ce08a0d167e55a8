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

        /// <summary>Integer in [min, max) (max when min == max).</summary>
        public static int Range(int min, int max) => min >= max ? min : _random.Next(min, max);

        /// <summary>Float in [min, max].</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => (float) _random.NextDouble();
    }
}
