// Stand-in for the engine: Time, the simulated clock.
namespace UnityEngine
{
    /// <summary>
    /// Simulated time; the player's frame loop moves it. Inside FixedUpdate deltaTime reads the fixed step.
    /// </summary>
    public static class Time
    {
        internal const float FixedStep = 0.02f;

        internal static float frameDelta;
        internal static double scaledClock;
        internal static double unscaledClock;
        internal static double fixedClock;
        internal static bool inFixedStep;

        public static float deltaTime { get { return inFixedStep ? FixedStep : frameDelta * timeScale; } }

        public static float fixedDeltaTime { get { return FixedStep; } }

        public static float unscaledDeltaTime { get { return frameDelta; } }

        public static float time { get { return (float)(inFixedStep ? fixedClock : scaledClock); } }

        public static float unscaledTime { get { return (float)unscaledClock; } }

        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            frameDelta = 0f;
            scaledClock = 0;
            unscaledClock = 0;
            fixedClock = 0;
            inFixedStep = false;
            timeScale = 1f;
        }
    }
}
