/*
 * Switches the GameAnalytics and Flurry trackers on this object to the pirate keys and app id once
 * the profile is flagged as pirate. After the base setup and profile service are awaited, a
 * profile that is already pirate is rerouted at once without restarting sessions. Otherwise the
 * router listens for PirateDetected, then records the detection, reroutes with a session restart
 * and unsubscribes. The alreadyRerouted flag limits rerouting to a single pass.
 */
using System;
using System.Collections;
using TordeRel;
using TordeRel.Tracker;
using UnityEngine;

public class PiracyTrackingRouter : InitializationBehaviour
{
    private Profile profile;

    private GameAnalyticsTrackerImplementation gameAnalyticsTrackerImplementation;
    private FlurryTrackerImplementation flurryTrackerImplementation;

    public string pirateGameAnalyticsGameKey;
    public string pirateGameAnalyticsSecretKey;

    public string pirateFlurryAppId;

    private bool alreadyRerouted;

    protected override IEnumerable AwakeEx()
    {
        gameAnalyticsTrackerImplementation = GetComponent<GameAnalyticsTrackerImplementation>();
        flurryTrackerImplementation = GetComponent<FlurryTrackerImplementation>();

        // The profile must be available before its pirate flag is read below.
        yield return WaitAll(base.AwakeEx(), GetService(ref profile, checkForDebugProfile: true));

        if (profile.pirate)
            RerouteTrackingForPirate(false);
        else
            Profile.instance.PirateDetected += Instance_PirateDetected;
    }

    private void Instance_PirateDetected()
    {
        if (profile.pirate)
        {
            var tracker = GetComponent<GameTracker>();
            tracker.TrackPirateDetected();

            // Passing true deinitializes each tracker before its keys change and initializes it
            // again afterwards.
            RerouteTrackingForPirate(true);

            // Unsubscribing only after a confirmed pirate flag lets a later event try again if the
            // flag was still false.
            Profile.instance.PirateDetected -= Instance_PirateDetected;
        }
    }

    private void RerouteTrackingForPirate(bool restartSession)
    {
        if (alreadyRerouted)
            return;

        alreadyRerouted = true;

        RerouteGameAnalyticsTrackingForPirate(restartSession);
        RerouteFlurryTrackingForPirate(restartSession);
    }

    private void RerouteGameAnalyticsTrackingForPirate(bool restartSession)
    {
        if (restartSession)
            ((ITrackerImplementation)gameAnalyticsTrackerImplementation).Deinitialize();

        var settings = GameAnalyticsSDK.GameAnalytics.SettingsGA;
        var platform = settings.GetAvailablePlatforms();
        // The index of the running platform's name in the settings selects which platform entry
        // gets the pirate keys.
        var platformIdx = platform.IndexOf(p => p == Application.platform.ToString());
        settings.SetGameKey(platformIdx, pirateGameAnalyticsGameKey);
        settings.SetSecretKey(platformIdx, pirateGameAnalyticsSecretKey);

        if (restartSession)
            ((ITrackerImplementation)gameAnalyticsTrackerImplementation).Initialize();
    }

    private void RerouteFlurryTrackingForPirate(bool restartSession)
    {
        if (restartSession)
            ((ITrackerImplementation)flurryTrackerImplementation).Deinitialize();

        flurryTrackerImplementation.appId = pirateFlurryAppId;

        if (restartSession)
            ((ITrackerImplementation)flurryTrackerImplementation).Initialize();
    }
}
