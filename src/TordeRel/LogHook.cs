using System;
using System.Collections.Generic;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Keeps known noise out of the log: once a filter is added, the hook sits in front of Unity's log handler and
    /// drops every message or exception whose text contains one of the filters.
    /// </summary>
    public static class LogHook
    {
        private sealed class FilteringLogHandler : ILogHandler
        {
            public ILogHandler next;

            public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
            {
                if (!IsExcluded(string.Format(format, args), null))
                {
                    next.LogFormat(logType, context, format, args);
                }
            }

            public void LogException(Exception exception, UnityEngine.Object context)
            {
                if (!IsExcluded(exception.Message, exception.StackTrace))
                {
                    next.LogException(exception, context);
                }
            }
        }

        private struct Filter
        {
            public string text;
            public bool filterStacktrace;
        }

        private static readonly List<Filter> filters = new List<Filter>();
        private static FilteringLogHandler handler;

        /// <summary>
        /// Drops the log entries whose message contains text; with filterStacktrace, also those whose stack trace
        /// contains it.
        /// </summary>
        public static void AddExcludeFilter(string text, bool filterStacktrace = false)
        {
            filters.Add(new Filter { text = text, filterStacktrace = filterStacktrace });
            if (handler == null)
            {
                handler = new FilteringLogHandler { next = Debug.unityLogger.logHandler };
                Debug.unityLogger.logHandler = handler;
            }
        }

        /// <summary>A message's stack trace is only taken when a filter asks for it.</summary>
        private static bool IsExcluded(string message, string stackTrace)
        {
            foreach (Filter filter in filters)
            {
                if (message != null && message.Contains(filter.text))
                {
                    return true;
                }
                if (filter.filterStacktrace)
                {
                    stackTrace = stackTrace ?? Environment.StackTrace;
                    if (stackTrace.Contains(filter.text))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
