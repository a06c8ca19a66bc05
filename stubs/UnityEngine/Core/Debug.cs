// Stand-in for Unity's UnityEngine.Debug: the log goes to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        internal static void LogException(Exception exception) { Write("Exception: ", exception); }

        private static void Write(string level, object message) { Console.Out.WriteLine(level + (message ?? "Null")); }
    }
}
