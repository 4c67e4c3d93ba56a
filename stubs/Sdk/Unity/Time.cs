// Stand-in for UnityEngine.Time (the engine is not here): advanced by EngineLoop.RunFrame.
using System.Diagnostics;

namespace UnityEngine
{
    public class Time
    {
        /// <summary>
        /// Runs from this class's first use; Unity's counts from application start.
        /// </summary>
        internal static Stopwatch Clock = Stopwatch.StartNew();

        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float realtimeSinceStartup => (float)Clock.Elapsed.TotalSeconds;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }
}
