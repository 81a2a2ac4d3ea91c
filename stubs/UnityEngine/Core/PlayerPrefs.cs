// Stand-in for the Unity engine: PlayerPrefs (in memory, kept in PlayerPrefs.json in Application.persistentDataPath).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        private static Dictionary<string, object> _values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                        {
                            JToken v = p.Value;
                            _values[p.Name] = v.Type == JTokenType.Integer ? (int)v : v.Type == JTokenType.Float ? (float)v : (object)(string)v;
                        }
                    }
                }
                return _values;
            }
        }

        internal static void Unload() { _values = null; }

        private static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key) { return Get(key, 0); }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }

        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }

        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save()
        {
            if (_values != null)
            {
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(_values, Formatting.Indented));
            }
        }
    }
}
