// Stand-in for the ad network SDK (banner, interstitial and rewarded video ads): each ad is a Debug.Log line; a rewarded video plays to its end at once.
using System;
using UnityEngine;

namespace AdNetworkSdk
{
    /// <summary>
    /// The ad network. After Start it always has an interstitial and, except while one plays, a rewarded video
    /// loaded.
    /// </summary>
    public static class AdNetwork
    {
        public static bool isStarted { get; private set; }
        public static bool isRewardedVideoLoaded { get; private set; }

        /// <summary>Raised whenever a rewarded video has been loaded.</summary>
        public static event Action RewardedVideoLoaded;

        public static void Start(string appKey)
        {
            if (isStarted)
                return;
            isStarted = true;
            Debug.Log("[AdNetwork] started for app key " + appKey);
            LoadRewardedVideo();
        }

        public static void ShowBanner()
        {
            Debug.Log("[AdNetwork] banner shown");
        }

        public static void HideBanner()
        {
            Debug.Log("[AdNetwork] banner hidden");
        }

        /// <summary>Returns false when the network is not started.</summary>
        public static bool ShowInterstitial(string placement)
        {
            if (!isStarted)
                return false;
            Debug.Log("[AdNetwork] interstitial shown at " + placement);
            return true;
        }

        /// <summary>
        /// Plays the loaded video to its end: onRewarded, then onCompleted, then onClosed; then loads the next one.
        /// Without a loaded video only onClosed is called.
        /// </summary>
        public static void PlayRewardedVideo(string placement, Action onRewarded, Action onCompleted, Action onClosed)
        {
            if (!isRewardedVideoLoaded)
            {
                Debug.Log("[AdNetwork] no rewarded video loaded for " + placement);
                onClosed();
                return;
            }
            isRewardedVideoLoaded = false;
            Debug.Log("[AdNetwork] rewarded video at " + placement + " played to its end");
            onRewarded();
            onCompleted();
            onClosed();
            LoadRewardedVideo();
        }

        private static void LoadRewardedVideo()
        {
            isRewardedVideoLoaded = true;
            RewardedVideoLoaded?.Invoke();
        }
    }
}
