// Stand-in for Unity Standard Assets' CrossPlatformInputManager: axes and buttons set by the host (a button is down for one frame).
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static readonly HashSet<string> _buttonsDown = new HashSet<string>();

        [ModuleInitializer]
        internal static void Init()
        {
            Host.FrameEnded += () => _buttonsDown.Clear();
            Host.Resetting += () => { _axes.Clear(); _buttonsDown.Clear(); };
        }

        public static float GetAxis(string name)
        {
            // An axis never set reads 0 here; the real standalone manager reads Unity's Input axis
            // of that name.
            return _axes.TryGetValue(name, out float value) ? value : 0f;
        }

        public static bool GetButtonDown(string name)
        {
            return _buttonsDown.Contains(name);
        }

        public static void SetAxis(string name, float value)
        {
            _axes[name] = value;
        }

        public static void SetButtonDown(string name)
        {
            _buttonsDown.Add(name);
        }
    }
}
