// Stand-in for the Unity engine: Input (the mouse button, pressed for one frame by a simulated click).
namespace UnityEngine
{
    public sealed class Input
    {
        private static bool _down;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Host.FrameEnded += () => _down = false;
            Host.Resetting += () => _down = false;
        }

        public static void SimulateClick()
        {
            _down = true;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && _down;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _down;
        }
    }
}
