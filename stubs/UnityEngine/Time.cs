// Stand-in for UnityEngine's Time: reads the fixed-step clock that EngineLoop advances.
namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)EngineLoop.s_Time; }
        }

        public static float deltaTime
        {
            // The fixed step times timeScale in this stub, unlike Unity, where deltaTime is the
            // measured time of the last frame.
            get { return EngineLoop.Step * EngineLoop.s_TimeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return EngineLoop.Step; }
        }

        public static float unscaledTime
        {
            get { return (float)EngineLoop.s_RealTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)EngineLoop.s_RealTime; }
        }

        public static int frameCount
        {
            get { return EngineLoop.s_FrameCount; }
        }

        public static float timeScale
        {
            get { return EngineLoop.s_TimeScale; }
            set { EngineLoop.s_TimeScale = value < 0f ? 0f : value; }
        }
    }
}
