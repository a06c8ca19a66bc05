// Stand-in for the platform's games sign-in service (leaderboards, achievements): signs in a local player half a second after being asked and logs each call.
using System;
using System.Collections;
using UnityEngine;

namespace GamesServiceSdk
{
    public static class GamesService
    {
        public const string LocalPlayerName = "LocalPlayer";

        /// <summary>Runs the service's callbacks, as the real service's hidden object does.</summary>
        private class CallbackRunner : MonoBehaviour { }

        private static CallbackRunner runner;

        public static bool isSignedIn { get; private set; }

        /// <summary>The sign-in dialog: the local player is signed in after half a second, then onDone gets true.</summary>
        public static void SignIn(Action<bool> onDone)
        {
            if (runner == null)
            {
                var go = new GameObject("GamesService");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<CallbackRunner>();
            }
            Debug.Log("[GamesService] sign-in dialog shown");
            runner.StartCoroutine(SignInLater(onDone));
        }

        private static IEnumerator SignInLater(Action<bool> onDone)
        {
            yield return new WaitForSecondsRealtime(0.5f);
            isSignedIn = true;
            Debug.Log("[GamesService] signed in " + LocalPlayerName);
            onDone(true);
        }

        public static void SignOut()
        {
            isSignedIn = false;
            Debug.Log("[GamesService] signed out " + LocalPlayerName);
        }

        public static void ShowAllLeaderboards()
        {
            Debug.Log("[GamesService] showing all leaderboards");
        }

        public static void ShowLeaderboard(string leaderboardId)
        {
            Debug.Log("[GamesService] showing leaderboard " + leaderboardId);
        }

        public static void ShowAchievements()
        {
            Debug.Log("[GamesService] showing achievements");
        }

        public static void ReportAchievementProgress(string achievementId, float percent)
        {
            Debug.Log("[GamesService] achievement " + achievementId + " at " + percent + "%");
        }
    }
}
