// Stand-in for the Unity engine: UnityEngine.Time (simulated: EngineLoop.Frame advances it by a fixed step).
using System;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Game seconds of this frame: EngineLoop.FrameStep * timeScale.</summary>
        public static float deltaTime { get { return EngineLoop.FrameStep * EngineLoop.s_TimeScale; } }

        public static float unscaledDeltaTime { get { return EngineLoop.FrameStep; } }

        public static float smoothDeltaTime { get { return deltaTime; } }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>Game time since the start (scaled by timeScale frame by frame).</summary>
        public static float time { get { return (float)EngineLoop.s_Time; } }

        public static float timeSinceLevelLoad { get { return (float)EngineLoop.s_Time; } }

        public static float unscaledTime { get { return (float)EngineLoop.s_UnscaledTime; } }

        /// <summary>Simulated too: the unscaled time of the frame loop, not the wall clock.</summary>
        public static float realtimeSinceStartup { get { return (float)EngineLoop.s_UnscaledTime; } }

        public static int frameCount { get { return EngineLoop.s_FrameCount; } }

        public static float timeScale
        {
            get { return EngineLoop.s_TimeScale; }
            set
            {
                if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative");
                EngineLoop.s_TimeScale = value;
            }
        }
    }
}
