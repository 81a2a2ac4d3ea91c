// Stand-in for the Unity engine: Application (data folder, system language, loading priority).
using System;
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        private static string _persistentDataPath;

        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    // Unity uses a platform data folder; here the variable's path or
                    // PersistentData in the working directory.
                    string env = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                    _persistentDataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? "PersistentData" : env);
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            internal set { _persistentDataPath = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Unity reads the device language; here the variable, else English.
                return Enum.TryParse(Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai,
        Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
}
