// Stand-in for the GameAnalytics SDK: per-platform keys in its settings, and a session that logs each event with its fields.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>The keys of each platform, set up in the editor; here they start empty.</summary>
    public class GameAnalyticsSettings
    {
        private readonly string[] platforms = { RuntimePlatform.Android.ToString(), RuntimePlatform.IPhonePlayer.ToString() };
        private readonly string[] gameKeys = { string.Empty, string.Empty };
        private readonly string[] secretKeys = { string.Empty, string.Empty };

        /// <summary>Names of the platforms that have keys, as RuntimePlatform names; a platform's index selects its keys.</summary>
        public string[] GetAvailablePlatforms() { return (string[])platforms.Clone(); }

        public string GetGameKey(int platformIndex) { return gameKeys[platformIndex]; }
        public string GetSecretKey(int platformIndex) { return secretKeys[platformIndex]; }
        public void SetGameKey(int platformIndex, string gameKey) { gameKeys[platformIndex] = gameKey; }
        public void SetSecretKey(int platformIndex, string secretKey) { secretKeys[platformIndex] = secretKey; }
    }

    /// <summary>Events are sent only during a session; outside one they are dropped with a warning.</summary>
    public static class GameAnalytics
    {
        public static GameAnalyticsSettings SettingsGA { get; } = new GameAnalyticsSettings();

        public static bool isSessionRunning { get; private set; }

        public static void StartSession(string gameKey, string secretKey)
        {
            isSessionRunning = true;
            Debug.Log("[GameAnalytics] session started, game key " + gameKey + ", secret key " + secretKey);
        }

        public static void EndSession()
        {
            isSessionRunning = false;
            Debug.Log("[GameAnalytics] session ended");
        }

        public static void SendEvent(string eventName, IDictionary<string, string> fields)
        {
            Send("event " + eventName + Format(fields));
        }

        /// <summary>receipt and signature are null when the store gives none.</summary>
        public static void SendPurchase(string currencyCode, int amountInCents, string itemType, string itemId, string cartType,
            string receipt, string signature, IDictionary<string, string> fields)
        {
            Send("purchase " + itemType + "/" + itemId + " for " + amountInCents + " " + currencyCode + " cents in " + cartType
                + (receipt != null ? ", receipt " + receipt + ", signature " + signature : "") + Format(fields));
        }

        /// <summary>received is false for a resource spent.</summary>
        public static void SendResource(bool received, string resource, float amount, string location)
        {
            Send("resource " + (received ? "received " : "spent ") + amount + " " + resource + " at " + location);
        }

        private static void Send(string line)
        {
            if (isSessionRunning)
                Debug.Log("[GameAnalytics] " + line);
            else
                Debug.LogWarning("[GameAnalytics] no session, dropped " + line);
        }

        private static string Format(IDictionary<string, string> fields)
        {
            if (fields == null || fields.Count == 0)
                return string.Empty;
            return " {" + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value)) + "}";
        }
    }
}
