// Stand-in for UnityEngine.Time: the clock advances a fixed 1/30 s a frame, times timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>
        /// Unity smooths this over recent frames; here it is just this frame's deltaTime.
        /// </summary>
        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }

        /// <summary>
        /// Unity reads the real clock; here it moves only with frames.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time - Engine.LevelLoadTime; }
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            Engine.LevelLoadTime = 0f;
        }
    }
}
