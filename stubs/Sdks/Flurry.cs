// Stand-in for the Flurry analytics SDK: a session that logs each event with its fields.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FlurrySdk
{
    /// <summary>Events are sent only during a session; outside one they are dropped with a warning.</summary>
    public static class Flurry
    {
        public static bool isSessionRunning { get; private set; }

        public static void StartSession(string appId)
        {
            isSessionRunning = true;
            Debug.Log("[Flurry] session started for app " + appId);
        }

        public static void EndSession()
        {
            isSessionRunning = false;
            Debug.Log("[Flurry] session ended");
        }

        public static void LogEvent(string eventName, IDictionary<string, string> fields)
        {
            var line = eventName + (fields == null || fields.Count == 0
                ? string.Empty
                : " {" + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value)) + "}");
            if (isSessionRunning)
                Debug.Log("[Flurry] " + line);
            else
                Debug.LogWarning("[Flurry] no session, dropped " + line);
        }
    }
}
