// Stand-in for the Unity engine (UnityEngine.Time): time advances by Engine.FrameTime each frame, so runs repeat.
namespace UnityEngine
{
    public static class Time
    {
        internal static float now, unscaledNow, realNow;

        public static float time { get { return now; } }
        public static float unscaledTime { get { return unscaledNow; } }
        /// <summary>
        /// In this stub this advances by the fixed frame time each frame, not by wall-clock time as
        /// in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return realNow; } }
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return Engine.Frame; } }

        internal static void Advance()
        {
            now += deltaTime;
            unscaledNow += Engine.FrameTime;
            realNow += Engine.FrameTime;
        }

        internal static void Reset()
        {
            now = unscaledNow = realNow = 0f;
            timeScale = 1f;
        }
    }
}
