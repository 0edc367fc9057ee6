// Stand-in for Unity's Time: the clock that PlayerLoop advances once per frame by the host's delta time.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        public static float fixedTime
        {
            // Same as time in this stub, while Unity's fixedTime advances in fixedDeltaTime steps
            // with each fixed update.
            get { return time; }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = System.Math.Min(dt, maximumDeltaTime) * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void SceneLoaded()
        {
            timeSinceLevelLoad = 0f;
        }
    }
}
