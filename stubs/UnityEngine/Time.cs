// Stand-in for UnityEngine.Time: advances only with the host's frames (1/30 s each), so a run repeats exactly.
namespace UnityEngine
{
    public static class Time
    {
        private static float _time;
        private static float _unscaledTime;
        private static float _timeScale = 1f;

        public static float time => _time;
        public static float timeSinceLevelLoad => _time - _levelLoadTime;
        public static float unscaledTime => _unscaledTime;
        public static float realtimeSinceStartup => _unscaledTime;
        public static float deltaTime => EngineLoop.FrameTime * _timeScale;
        public static float unscaledDeltaTime => EngineLoop.FrameTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount => EngineLoop.FrameCount;

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        private static float _levelLoadTime;

        internal static void Advance(float seconds)
        {
            _time += seconds * _timeScale;
            _unscaledTime += seconds;
        }

        internal static void LevelLoaded() => _levelLoadTime = _time;

        internal static void Reset()
        {
            _time = 0f;
            _unscaledTime = 0f;
            _timeScale = 1f;
            _levelLoadTime = 0f;
        }
    }
}
