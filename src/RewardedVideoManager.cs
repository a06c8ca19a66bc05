/*
 * Gates and plays rewarded video ads per purpose (level start, key, checkpoint), using the ad
 * provider's static events and per-purpose limits kept in the player profile. AwakeEx builds one
 * context per PlayVideoFor value from the configuration and subscribes to the provider.
 * PlayRewardedVideo records the watch, shows the ad and stores a one-shot callback, which provider
 * events later settle with whether a reward event arrived. Availability events start timer
 * coroutines that mark a purpose as waiting once its watch count reaches the configured count,
 * until the configured wait time has passed since the last reward. isPlayingVideo blocks
 * overlapping playbacks and is also read by AndroidBackButton.
 */
using TordeRel;
using TordeRel.Coroutines;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RewardedVideoManager : InitializationBehaviour
{
    /// <summary>
    /// The setter only calls SetChanged on a real change, so assigning the same value twice does
    /// not call it again.
    /// </summary>
    public bool isPlayingVideo
    {
        get
        {
            return _isPlayingVideo;
        }
        private set
        {
            if (value != _isPlayingVideo)
            {
                _isPlayingVideo = value;
                SetChanged();
            }
        }
    }
    /// <summary>
    /// Set by the reward event during playback and passed to the callback; reset after each
    /// callback so one reward is not reused for the next video.
    /// </summary>
    private bool shouldRewardOnVideoFinished = false;
    private Configuration configuration;
    private Profile profile;
    /// <summary>
    /// One-shot callback for the current playback; CallOnVideoWatched invokes and then clears it.
    /// </summary>
    private event Action<bool> onVideoWatched;
    private bool _isPlayingVideo;
    private bool isWaitingForReward;

	protected override IEnumerable AwakeEx()
	{
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref configuration),
            GetService(ref profile));

        foreach (PlayVideoFor playVideoFor in Enum.GetValues(typeof(PlayVideoFor)))
        {
            playVideoFors.Add(playVideoFor);
            // First throws if the configuration has no entry for a PlayVideoFor value, so every
            // enum value needs one.
            RewardedVideoConfiguration rewardedVideoConfiguration = configuration.rewardedVideoConfigurations.First(r => r.playVideoFor == playVideoFor);
            RewardedVideoContext rewardedVideoContext = new RewardedVideoContext
            {
                playVideoFor = playVideoFor,
                rewardedVideoConfiguration = rewardedVideoConfiguration
            };
            rewardedVideoContexts.Add(rewardedVideoContext);
        }

        TordeRel.AdProvider.AdProvider.OnRewardedVideoAvailable += GameAdProvider_OnRewardedVideoAvailable;
        TordeRel.AdProvider.AdProvider.OnRewardPlayer += GameAdProvider_OnRewardPlayer;
        TordeRel.AdProvider.AdProvider.OnRewardedVideoEvent += GameAdProvider_OnRewardedVideoEvent;
        TordeRel.AdProvider.AdProvider.ShowFullscreenAd(TordeRel.AdProvider.AdLocation.Initialized);
        // Runs the availability handler directly in case ads were already available before the
        // subscriptions above.
        if (TordeRel.AdProvider.AdProvider.isRewaredVideoAvailable)
        {
            GameAdProvider_OnRewardedVideoAvailable(null);
        }
        else
        {
            Debug.Log("Currently no Rewarded videos available");
        }
	}

    protected override void OnDestroyEx()
    {
        TordeRel.AdProvider.AdProvider.OnRewardedVideoAvailable -= GameAdProvider_OnRewardedVideoAvailable;
        TordeRel.AdProvider.AdProvider.OnRewardPlayer -= GameAdProvider_OnRewardPlayer;
        TordeRel.AdProvider.AdProvider.OnRewardedVideoEvent -= GameAdProvider_OnRewardedVideoEvent;
        base.OnDestroyEx();
    }

    public float GetTimeTillNextRewardedVideo(PlayVideoFor playVideoFor)
    {
        return GetTimeTillNextRewardedVideo(rewardedVideoContexts.First(r => r.playVideoFor == playVideoFor));
    }

    private float GetTimeTillNextRewardedVideo(RewardedVideoContext rewardedVideoContext)
    {
        // Without a stored reward time the purpose is never delayed.
        if (profile.lastRewardedVideoWatchTimeTicks.TryGetValue(rewardedVideoContext.playVideoFor.ToString(), out var timeTicks))
        {
            DateTime lastWatched = new DateTime(timeTicks, DateTimeKind.Utc);
            TimeSpan timeSinceWatched = DateTime.UtcNow - lastWatched;
            float timeSinceWatchedInSeconds = (float)timeSinceWatched.TotalSeconds;
            // A last-reward time in the future, for example after the clock was set back, counts
            // as no wait rather than a longer one.
            if (timeSinceWatchedInSeconds < 0)
            {
                return 0;
            }
            // Example: waitTime 300 and a last reward 120 seconds ago gives 180; after 300 seconds
            // or more it clamps to 0.
            return Mathf.Max(0, rewardedVideoContext.rewardedVideoConfiguration.waitTime - timeSinceWatchedInSeconds);
        }
        return 0;
    }

    private void GameAdProvider_OnRewardedVideoEvent(TordeRel.AdProvider.IAdProviderImplementation impl, TordeRel.AdProvider.AdProvider.RewardedVideoEvent videoEvent)
    {
        // Events outside a playback started here are ignored; Error events are ignored too, so
        // they do not end the playback state.
        if (!isPlayingVideo)
        {
            return;
        }
        if (videoEvent == TordeRel.AdProvider.AdProvider.RewardedVideoEvent.Error)
        {
            return;
        }
        if (isWaitingForReward)
        {
            return;
        }
        // Closed can arrive before the reward event, so it waits; any other non-error event
        // settles immediately with the current reward flag.
        if (videoEvent == TordeRel.AdProvider.AdProvider.RewardedVideoEvent.Closed)
        {
            StartCoroutine(WaitForVideoRewardAndCallOnVideoWatched());
        }
        else
        {
            CallOnVideoWatched();
        }
    }

    //This should help in cases where the Client sends the event that the add has finished ReadyToPlay before the reward event.
    private IEnumerable WaitForVideoRewardAndCallOnVideoWatched()
    {
        // Polls every 0.1 s of real time, unaffected by time scale, and gives up after roughly 2
        // seconds, then settles with the flag as it stands, normally false.
        float timeWaited = 0;
        isWaitingForReward = true;
        while (!shouldRewardOnVideoFinished)
        {
            yield return new WaitForSecondsRealtime(0.1f);
            timeWaited += 0.1f;
            //So if our waiting is >2 seconds, we assume that the watching failed
            if(timeWaited > 2)
            {
                Debug.LogWarning("RewardedVideoManager: Did not receive reward event");
                break;
            }
        }
        isWaitingForReward = false;
        CallOnVideoWatched();
    }

    private void CallOnVideoWatched()
    {
        // The null check and the clearing make each playback settle once, even if several provider
        // events arrive.
        if (onVideoWatched != null)
        {
            Debug.Log("onVideoWatched " + shouldRewardOnVideoFinished);
            onVideoWatched(shouldRewardOnVideoFinished);
            onVideoWatched = null;
            shouldRewardOnVideoFinished = false;
        }
    }

    private void GameAdProvider_OnRewardPlayer(TordeRel.AdProvider.PlayerReward playerReward)
    {
        // Rewards reported while no playback started here is running are dropped.
        if (isPlayingVideo)
        {
            shouldRewardOnVideoFinished = true;
        }
    }

    private void NoteRewardedVideoPlayback(PlayVideoFor playVideoFor)
    {
        string playVideoForName = playVideoFor.ToString();
        //Store play count
        Dictionary<string, int> watchCounts = profile.serializedProfile.serializedStatistics.rewardedVideoWatchCounts;
        // Counts every started playback, rewarded or not; this count drives GetHasRemainingViews.
        if (watchCounts.TryGetValue(playVideoForName, out int watchCount))
        {
            watchCounts[playVideoForName] = watchCount + 1;
        }
        else
        {
            watchCounts[playVideoForName] = 1;
        }
        profile.SetChanged();

        SetChanged();
    }

    private void NoteRewardedVideoRewardTime(PlayVideoFor playVideoFor)
    {
        string playVideoForName = playVideoFor.ToString();
        //Store time
        profile.lastRewardedVideoWatchTimeTicks[playVideoForName] = DateTime.UtcNow.Ticks;
        profile.SetChanged();
        SetChanged();
    }

    public void PlayRewardedVideo(Action<bool> onVideoWatched, PlayVideoFor playVideoFor)
    {
        //MONETIZATION-HOOK
        if (TordeRel.AdProvider.AdProvider.isRewaredVideoAvailable && !isPlayingVideo)
        {
            isPlayingVideo = true;
            shouldRewardOnVideoFinished = false;
            // Wraps the caller's callback: a reward stores its time, and isPlayingVideo is cleared
            // before the caller's callback runs.
            this.onVideoWatched = (reward) =>
            {
                if (reward)
                {
                    NoteRewardedVideoRewardTime(playVideoFor);
                }
                isPlayingVideo = false;
                onVideoWatched(reward);
            };
            // The watch count is raised before the availability re-run below, so
            // GetHasRemainingViews already sees the new count.
            NoteRewardedVideoPlayback(playVideoFor);
            switch (playVideoFor)
            {
                case PlayVideoFor.LevelStart:
                    TordeRel.AdProvider.AdProvider.ShowRewardedVideo(TordeRel.AdProvider.AdLocation.RewardedVideoLevelStart);
                    break;
                case PlayVideoFor.Key:
                    TordeRel.AdProvider.AdProvider.ShowRewardedVideo(TordeRel.AdProvider.AdLocation.RewardedVideoKey);
                    break;
                case PlayVideoFor.Checkpoint:
                    TordeRel.AdProvider.AdProvider.ShowRewardedVideo(TordeRel.AdProvider.AdLocation.RewardedVideoCheckpoint);
                    break;
            }

            //If we already had an Abort / Finish earlier
            if (TordeRel.AdProvider.AdProvider.isRewaredVideoAvailable)
            {
                GameAdProvider_OnRewardedVideoAvailable(null);
            }
        }
    }

    private void GameAdProvider_OnRewardedVideoAvailable(TordeRel.AdProvider.IAdProviderImplementation impl)
    {
        Debug.Log("Adprovider has Rewarded videos available");
        CustomCoroutines.CoroutineEx coroutine = null;
        for (int i = 0; i < rewardedVideoContexts.Count; i++)
        {
            var rewardedVideoContext = rewardedVideoContexts[i];
            var timerCoroutine = rewardedVideoContext.timerCoroutine;
            // Each call restarts the timers: old ones are stopped first so a context never has two
            // running.
            if (timerCoroutine != null)
            {
                timerCoroutine.Stop();
                rewardedVideoContext.timerCoroutine = null;
            }
            var hasRemainingViews = GetHasRemainingViews(rewardedVideoContext);
            if (!hasRemainingViews)
            {
                StartCoroutine(WaitForRewardedVideoTimer(rewardedVideoContext), ref coroutine);
                rewardedVideoContext.timerCoroutine = coroutine;
            }
        }

        SetChanged();
    }

    private bool GetHasRemainingViews(RewardedVideoContext rewardedVideoContext)
    {
        Dictionary<string, int> watchCounts = profile.serializedProfile.serializedStatistics.rewardedVideoWatchCounts;
        string playVideoForName = rewardedVideoContext.playVideoFor.ToString();
        int watchCount = 0;
        watchCounts.TryGetValue(playVideoForName, out watchCount);
        //If watches until wait > 0 and wather count is not 0 (so that the first watch always works) 
        //and watchcount is not a multiple of the amount of reads until wait
        int readsUntilWait = rewardedVideoContext.rewardedVideoConfiguration.count;
        // Example with count 3: watch counts 0, 1, 2, 4 and 5 leave views, while 3 and 6 start a
        // wait; a count of -1 means no limit.
        bool hasRemainingViews = readsUntilWait == -1 || watchCount == 0 || watchCount % readsUntilWait != 0;
        return hasRemainingViews;
    }

    private IEnumerable WaitForRewardedVideoTimer(RewardedVideoContext rewardedVideoContext)
    {
        rewardedVideoContext.isWaiting = true;
        // Waits for the playback to settle first, since the reward time the wait is measured from
        // is only written then.
        while (isPlayingVideo)
        {
            yield return null;
        }

        // Checked every frame until the remaining time reaches 0; then the purpose is playable
        // again.
        while (GetTimeTillNextRewardedVideo(rewardedVideoContext) != 0)
        {
            yield return null;
        }
        rewardedVideoContext.isWaiting = false;
        rewardedVideoContext.timerCoroutine = null;
        SetChanged();
        yield break;
    }

    public bool CanPlayVideo(PlayVideoFor playVideoFor)
    {
        // Playable only when the provider has an ad and this purpose is not in its waiting period.
        return TordeRel.AdProvider.AdProvider.isRewaredVideoAvailable &&
            !rewardedVideoContexts.First(r => r.playVideoFor == playVideoFor).isWaiting;
    }

    public class RewardedVideoContext
    {
        public PlayVideoFor playVideoFor;
        public CustomCoroutines.CoroutineEx timerCoroutine;
        public bool isWaiting;
        public RewardedVideoConfiguration rewardedVideoConfiguration;
    }

    private List<PlayVideoFor> playVideoFors = new List<PlayVideoFor>();

    private List<RewardedVideoContext> rewardedVideoContexts = new List<RewardedVideoContext>();

	public enum PlayVideoFor
    {
        LevelStart,
        Key,
        Checkpoint
    }
}
