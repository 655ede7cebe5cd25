// Stand-in for UnityEngine.Time (Unity engine): virtual time driven by EngineLoop. Each frame lasts
// EngineLoop.FrameTime scaled by timeScale; realtimeSinceStartup is the real clock.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        private static float s_timeScale = 1f;
        private static readonly Stopwatch s_clock = Stopwatch.StartNew();

        public static float deltaTime
        {
            get { return EngineLoop.FrameTime * s_timeScale; }
        }

        public static float time
        {
            get { return (float)s_time; }
        }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)s_clock.Elapsed.TotalSeconds; }
        }

        public static int frameCount
        {
            get { return EngineLoop.FrameCount; }
        }

        internal static void Reset()
        {
            s_time = 0;
            s_timeScale = 1f;
        }
    }
}
