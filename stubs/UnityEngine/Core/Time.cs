// Unity engine stand-in: simulated, repeatable time. Each frame advances 1/60 s times timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 60f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float timeScale = 1f;
        /// <summary>
        /// Unlike Unity, which reads the real clock, this value moves only when code inside this
        /// assembly sets it.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static int frameCount { get; internal set; }
        internal static float levelLoadTime;

        internal static void Reset()
        {
            time = deltaTime = fixedTime = realtimeSinceStartup = levelLoadTime = 0f;
            fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0;
        }
    }
}
