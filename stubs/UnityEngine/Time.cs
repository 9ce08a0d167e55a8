// Stand-in for UnityEngine.Time: advances only with the host's frames (1/30 s each), so a run repeats exactly.
namespace UnityEngine
{
    public static class Time
    {
        private static float _time;

        public static float time => _time;
        public static float unscaledTime => _time;
        public static float realtimeSinceStartup => _time;
        public static float deltaTime => EngineLoop.FrameTime;

        internal static void Advance(float seconds) => _time += seconds;

        internal static void Reset() => _time = 0f;
    }
}
