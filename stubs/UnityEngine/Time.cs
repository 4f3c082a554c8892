// Stand-in for Unity's UnityEngine.Time (engine not available here).
namespace UnityEngine
{
    /// <summary>The frame clock; Engine.Step advances it.</summary>
    public static class Time
    {
        private static float _timeScale = 1f;
        private static float _fixedDeltaTime = 0.02f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        internal const float MaximumDeltaTime = 0.3333333f;

        /// <summary>
        /// fixedDeltaTime and timeScale have no setters here, whereas Unity scripts can set both.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return _fixedDeltaTime; }
        }

        public static float timeScale
        {
            get { return _timeScale; }
        }

        internal static float FixedAccumulator;

        internal static void Clear()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            FixedAccumulator = 0f;
            frameCount = 0;
            _timeScale = 1f;
            _fixedDeltaTime = 0.02f;
        }
    }
}
