// Stand-in for the Unity engine: Screen (a fixed 1920x1080 display) and SleepTimeout.
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get { return 1920; } }

        public static int height { get { return 1080; } }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
