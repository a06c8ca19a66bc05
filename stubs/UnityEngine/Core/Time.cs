// Stand-in for Unity's UnityEngine.Time: scaled and unscaled time, advanced by the stand-in player one frame at a time.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        private static double scaledTime, fixedTimeDone, realTime;
        private static float frameDelta, unscaledFrameDelta;

        public static float time { get { return (float)scaledTime; } }
        public static float deltaTime { get { return Player.inFixedUpdate ? fixedDeltaTime : frameDelta; } }
        public static float smoothDeltaTime { get { return frameDelta; } }
        public static float unscaledDeltaTime { get { return unscaledFrameDelta; } }
        public static float realtimeSinceStartup { get { return (float)realTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float unscaledStep)
        {
            frameCount++;
            unscaledFrameDelta = unscaledStep;
            frameDelta = unscaledStep * timeScale;
            realTime += unscaledStep;
            scaledTime += frameDelta;
        }

        /// <summary>True while a fixed step of the time passed is still to run, and counts it as run.</summary>
        internal static bool NextFixedStep()
        {
            if (fixedTimeDone + fixedDeltaTime > scaledTime + 1e-6) return false;
            fixedTimeDone += fixedDeltaTime;
            return true;
        }

        internal static void Reset()
        {
            scaledTime = fixedTimeDone = realTime = 0;
            frameDelta = unscaledFrameDelta = 0f;
            fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0;
        }
    }
}
