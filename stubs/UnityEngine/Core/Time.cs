// Stand-in for the Unity engine: Time (simulated frames of 0.02 s, advanced by the Host).
namespace UnityEngine
{
    public class Time
    {
        internal const float Step = 0.02f;
        internal const float Epsilon = 0.0001f;

        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float fixedDeltaTime { get { return Step; } }

        public static float realtimeSinceStartup { get { return unscaledTime; } }

        public static float timeSinceLevelLoad { get { return time - LevelLoadTime; } }

        public static float timeScale { get; set; } = 1f;

        internal static float LevelLoadTime { get; set; }

        internal static void Clear()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = LevelLoadTime = 0f;
            timeScale = 1f;
        }

        internal static void Advance()
        {
            unscaledDeltaTime = Step;
            unscaledTime += Step;
            deltaTime = Step * timeScale;
            time += deltaTime;
        }
    }
}
