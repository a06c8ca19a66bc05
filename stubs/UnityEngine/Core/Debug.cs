// Stand-in for Unity's UnityEngine.Debug and its logger: the log goes through Debug.unityLogger.logHandler, which by
// default writes to standard output.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    /// <summary>
    /// Unlike Unity's ILogger, this one has no logEnabled or filterLogType, so nothing is filtered
    /// unless logHandler is replaced.
    /// </summary>
    public interface ILogger : ILogHandler
    {
        /// <summary>Where the logger's messages go; replacing it filters or redirects the whole log.</summary>
        ILogHandler logHandler { get; set; }
    }

    public static class Debug
    {
        private sealed class ConsoleLogHandler : ILogHandler
        {
            public void LogFormat(LogType logType, Object context, string format, params object[] args)
            {
                string level = logType == LogType.Log ? "" : logType == LogType.Warning ? "Warning: " : "Error: ";
                Console.Out.WriteLine(level + string.Format(format, args));
            }

            public void LogException(Exception exception, Object context) { Console.Out.WriteLine("Exception: " + exception); }
        }

        private sealed class Logger : ILogger
        {
            public ILogHandler logHandler { get; set; } = new ConsoleLogHandler();
            public void LogFormat(LogType logType, Object context, string format, params object[] args) { logHandler.LogFormat(logType, context, format, args); }
            public void LogException(Exception exception, Object context) { logHandler.LogException(exception, context); }
        }

        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
        /// <summary>
        /// Internal in this stub, unlike Unity, where Debug.LogException is public to scripts.
        /// </summary>
        internal static void LogException(Exception exception) { unityLogger.LogException(exception, null); }

        private static void Write(LogType logType, object message, Object context) { unityLogger.LogFormat(logType, context, "{0}", message ?? "Null"); }
    }
}
