// Stand-in for UnityEngine.Time: the game clock that Engine.Step advances (1/60 s a frame, scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            // This clock advances by the simulated frame step, not by real elapsed time as Unity's
            // does.
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void ResetClock()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
