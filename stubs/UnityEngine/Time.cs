// Stand-in for UnityEngine's Time: plain, for running the game's scripts without Unity.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s here, unlike Unity, which measures real frame time.
        /// </summary>
        internal const float FrameSeconds = 1f / 60f;
        internal static double TimeExact;
        internal static bool InFixedStep;
        private static double _realtime;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 1f / 60f;
        public static float deltaTime { get { return InFixedStep ? fixedDeltaTime : FrameSeconds * timeScale; } }
        public static float unscaledDeltaTime { get { return FrameSeconds; } }
        public static float time { get { return (float)TimeExact; } }
        public static float realtimeSinceStartup { get { return (float)_realtime; } }
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            _realtime += FrameSeconds;
            TimeExact += FrameSeconds * timeScale;
        }
    }
}
