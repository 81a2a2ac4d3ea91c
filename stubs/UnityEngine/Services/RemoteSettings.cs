// Stand-in for Unity Remote Settings: key/number pairs read from remote-settings.json in the persistent data folder at start.
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        private static Dictionary<string, double> _values = new Dictionary<string, double>();
        private static bool _pending = true;

        public static float GetFloat(string key, float defaultValue)
        {
            return _values.TryGetValue(key, out double v) ? (float)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return _values.TryGetValue(key, out double v) ? (int)v : defaultValue;
        }

        [ModuleInitializer]
        internal static void Init()
        {
            Host.Resetting += () => { _pending = true; _values.Clear(); };
            Host.FrameUpdated += () =>
            {
                if (!_pending)
                {
                    return;
                }
                _pending = false;
                // Read from this file once, on the first frame after start or Host.Resetting,
                // instead of fetched from a server as in Unity; Updated fires even when the file
                // is absent.
                string path = Path.Combine(Application.persistentDataPath, "remote-settings.json");
                if (File.Exists(path))
                {
                    _values = JsonConvert.DeserializeObject<Dictionary<string, double>>(File.ReadAllText(path));
                }
                Updated?.Invoke();
            };
        }
    }
}
