// Stand-in for the Unity engine: Time on a simulated clock (each frame is a fixed step of 0.02 s, scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameStep = 0.02f;
        static float scaledTime, unscaled, fixedAccumulator, fixedNow;
        static float frameDelta;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float time => Engine.inFixed ? fixedNow : scaledTime;
        public static float fixedTime => fixedNow;
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : frameDelta;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float unscaledDeltaTime => FrameStep;
        public static float unscaledTime => unscaled;
        /// <summary>
        /// Simulated like unscaledTime, advancing 0.02 s per frame; in Unity it follows the real
        /// clock.
        /// </summary>
        public static float realtimeSinceStartup => unscaled;
        public static float timeSinceLevelLoad => scaledTime;
        public static float smoothDeltaTime => frameDelta;

        internal static void ResetClock() { scaledTime = unscaled = fixedAccumulator = fixedNow = frameDelta = 0f; frameCount = 0; timeScale = 1f; }
        internal static void Advance()
        {
            frameCount++;
            frameDelta = FrameStep * timeScale;
            scaledTime += frameDelta;
            unscaled += FrameStep;
            fixedAccumulator += frameDelta;
        }
        internal static bool TakeFixedStep()
        {
            if (fixedAccumulator + 1e-6f < fixedDeltaTime) return false;
            fixedAccumulator -= fixedDeltaTime;
            fixedNow += fixedDeltaTime;
            return true;
        }
    }
}
