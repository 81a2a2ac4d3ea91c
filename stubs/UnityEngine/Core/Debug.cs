// Stand-in for the Unity engine: Debug (log lines on standard output).
using System;

namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        /// <summary>
        /// The context object is ignored in this stub. Unity uses it to select that object in the
        /// editor when the log entry is clicked.
        /// </summary>
        public static void LogWarning(object message, Object context) { LogWarning(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }
}
