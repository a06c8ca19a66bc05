/*
 * Drives the game's service integrations through scripted play and checks their log lines and the
 * state they leave. Covered here are the ad banner, rewarded videos, games-network sign-in, the
 * analytics trackers with the piracy reroute, local notifications, friend-invite rewards and the
 * rating prompt. Play and PlayWithCheats return the whole output so far, not just the new part.
 * Tests that care only about the latest lines cut it with Substring at an earlier length, or at
 * the last "== MainMenu" screen dump. Tester-build and analytics settings are static, so they are
 * restored in finally blocks to keep later tests unaffected.
 */
using System;
using GameAnalyticsSDK;
using TordeRel;
using UnityEngine.StandIn;
using Xunit;

public class ServicesTests : GameTest
{
    /// <summary>Plays the lines in a tester's build, whose cheat panel can be opened.</summary>
    private string PlayWithCheats(params string[] lines)
    {
        // The flag must be set before the play starts, because the tester-only cheat button is
        // created from it.
        Scenes.TesterBuild = true;
        try
        {
            return Play(lines);
        }
        finally
        {
            // Cleared even if the play throws, so later tests run as a normal build.
            Scenes.TesterBuild = false;
        }
    }

    private static int Count(string text, string part)
    {
        // Counts non-overlapping occurrences: splitting "a,b,a" on "a" gives three pieces, so the
        // count is 2.
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void TheBannerShowsInTheMenuUntilThePremiumUpgradeIsBought()
    {
        // A tester build shows no banner in its first two seconds. The check that follows runs
        // with the flag cleared.
        string output = PlayWithCheats("wait 2");
        Assert.DoesNotContain("[AdNetwork] banner shown", output);

        output = Play("wait 2");
        Assert.Contains("[AdNetwork] banner shown", output);

        // Buying premium through the cheat panel must hide a banner that is already showing.
        output = Play("click CheatGuiButton", "click Profile", "click premiumUpgradePurchased");
        Assert.Contains("[AdNetwork] banner hidden", output);
    }

    [Fact]
    public void ARewardedVideoPlaysToItsEndRewardsAndStartsItsPurposesCooldown()
    {
        Play("wait 1");
        var videos = UnityEngine.Object.FindObjectOfType<RewardedVideoManager>();
        bool? rewarded = null;

        // The callback stores the reward flag, so null afterwards would mean the callback never
        // ran.
        videos.PlayRewardedVideo(reward => rewarded = reward, RewardedVideoManager.PlayVideoFor.Key);
        // One frame is enough for the video to reach its end.
        Player.Frame();

        Assert.Contains("[AdNetwork] rewarded video at RewardedVideoKey played to its end", Output);
        Assert.True(rewarded);
        Assert.False(videos.isPlayingVideo);
        Assert.Equal(1, Profile.instance.serializedProfile.serializedStatistics.rewardedVideoWatchCounts["Key"]);
        // Key allows one video per 1800 seconds; LevelStart three before its wait.
        Assert.False(videos.CanPlayVideo(RewardedVideoManager.PlayVideoFor.Key));
        // Some time passes between the watch and this call, so the remaining wait lies just under
        // the full 1800 s.
        Assert.InRange(videos.GetTimeTillNextRewardedVideo(RewardedVideoManager.PlayVideoFor.Key), 1790f, 1800f);
        // Each purpose has its own cooldown, so the Key video does not block LevelStart.
        Assert.True(videos.CanPlayVideo(RewardedVideoManager.PlayVideoFor.LevelStart));

        // Backdating the last Key watch to 1801 s ago puts it past the 1800 s cooldown. The next
        // frame must then allow the video again.
        Profile.instance.lastRewardedVideoWatchTimeTicks["Key"] = DateTime.UtcNow.AddSeconds(-1801).Ticks;
        Player.Frame();
        Assert.True(videos.CanPlayVideo(RewardedVideoManager.PlayVideoFor.Key));
    }

    [Fact]
    public void TheGamersNetworkSignsInAtStartOnlyAfterThePlayerSignedInAndNotAfterSigningOut()
    {
        string output = Play("wait 1");
        // A fresh profile has never signed in, so the state is Undefined and no sign-in dialog is
        // raised on its own.
        Assert.Contains("GamersNetworkInstantiation: state = Undefined", output);
        Assert.DoesNotContain("[GamesService] sign-in dialog shown", output);

        output = Play("click GamersNetworkLogInButton", "wait 1", "click AchievementsButton", "click LeaderboardsButton", "screen");
        Assert.Contains("[GamesService] signed in LocalPlayer", output);
        Assert.Contains("[GamesService] showing achievements", output);
        Assert.Contains("[GamesService] showing all leaderboards", output);
        Assert.Contains("GamersNetworkLogOutButton [button]", output);

        // After the restart, the stored Start state signs in by itself, so the output holds a
        // second sign-in line.
        Restart();
        output = Play("wait 1", "click GamersNetworkLogOutButton", "screen");
        Assert.Contains("GamersNetworkInstantiation: state = Start", output);
        Assert.Equal(2, Count(output, "[GamesService] signed in LocalPlayer"));
        Assert.Contains("[GamesService] signed out LocalPlayer", output);

        Restart();
        output = Play("wait 1", "click AchievementsButton", "screen");
        Assert.Contains("GamersNetworkInstantiation: state = DontStart", output);
        // The counts cover the whole run. Achievements were shown once, while signed in, so the
        // click after signing out opens the sign-in dialog instead.
        Assert.Equal(2, Count(output, "[GamesService] sign-in dialog shown"));
        Assert.Equal(1, Count(output, "[GamesService] showing achievements"));
        // Only the last menu dump is checked, because earlier dumps show the other button.
        Assert.Contains("GamersNetworkLogInButton [button]", output.Substring(output.LastIndexOf("== MainMenu")));
    }

    [Fact]
    public void ASignInWithANetworkMadeAfterTheInitializerIsStoredSoTheNextStartSignsIn()
    {
        // The hand-built scene below skips the launch, so the data directory is created and given
        // to the player first.
        System.IO.Directory.CreateDirectory(persistentDataPath);
        Player.Configure(persistentDataPath, null);
        GamersNetworkLogInButton button = null;
        Load(() =>
        {
            Scenes.Add<GamersNetworkInitializer>("GamersNetworkInitializer");
            button = Scenes.Button<GamersNetworkLogInButton>(null);
        });
        // The network is added only after the initializer has already run, which is the case under
        // test.
        var network = Scenes.Add<TordeRel.GamersNetwork.AndroidGamersNetworkImplementation>("GamersNetwork");
        network.gameObject.AddComponent<GameGamersNetwork.GameGamersNetwork>().androidImplementation = network;

        button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Player.Run(1f);
        Assert.Contains("[GamesService] signed in LocalPlayer", Output);

        // A second initializer must read the sign-in stored by the button and choose Start.
        Scenes.Add<GamersNetworkInitializer>("NextStartsInitializer");
        Assert.Contains("GamersNetworkInstantiation: state = Start", Output);
    }

    [Fact]
    public void TheTrackerLogsTheGamesEventsAndAPirateIsReportedThenRerouted()
    {
        // The flag is needed only while launching, so the cheat panel exists for the pirate click
        // later.
        Scenes.TesterBuild = true;
        Launch();
        Scenes.TesterBuild = false;
        var router = UnityEngine.Object.FindObjectOfType<PiracyTrackingRouter>();
        // Distinct keys let the output show which keys the rerouted sessions use.
        router.pirateGameAnalyticsGameKey = "pirate-game";
        router.pirateGameAnalyticsSecretKey = "pirate-secret";
        router.pirateFlurryAppId = "pirate-app";
        try
        {
            string output = Play("wait 1", "click BuyKeysButton");
            // Both trackers must receive the same events with the same parameters.
            foreach (var sdk in new[] { "[GameAnalytics] event ", "[Flurry] " })
            {
                Assert.Contains(sdk + "AppInfo {Version=1.0, TrackerVersion=1.0, SystemLanguage=English, PackageInstaller=com.android.vending}", output);
                // The week is computed at run time, so the expected text does not depend on the
                // day the test runs.
                Assert.Contains(sdk + "FirstAppLaunch {Version=1.0, CalendarWeek=" + CalendarWeek.GetCalendarWeekString() + ", CampaignName=unknown}", output);
                Assert.Contains(sdk + "PremiumShopEntered1st {ShopEnteredFromWhere=Map, HighestSucceededLevel=0}", output);
            }
            Assert.Contains("[GameAnalytics] resource received 10 Premium at InitialPremium", output);
            Assert.Contains("[Flurry] ResourceReceived {Type=Energy, Amount=30, Location=InitialEnergy}", output);

            int before = output.Length;
            // Cutting at the previous length keeps only this play's output.
            output = Play("key Escape", "click CheatGuiButton", "click Profile", "click pirate").Substring(before);
            int pirate = output.IndexOf("[GameAnalytics] event Pirate {HighestSucceededLevel=0}");
            // The range also requires the event to be present at all. The pirate report must go
            // out before the original session ends.
            Assert.InRange(pirate, 0, output.IndexOf("[GameAnalytics] session ended"));
            Assert.Contains("[GameAnalytics] session started, game key pirate-game, secret key pirate-secret", output);
            Assert.Contains("[Flurry] session started for app pirate-app", output);

            // The next start sends every event with the pirate keys of the start.
            before = Output.Length;
            Restart();
            output = Play("wait 1");
            // Across both starts, AppInfo is sent once per start, while FirstAppLaunch and Pirate
            // are not sent again.
            Assert.Equal(2, Count(output, "[GameAnalytics] event AppInfo"));
            Assert.Equal(1, Count(output, "[GameAnalytics] event FirstAppLaunch"));
            Assert.Equal(1, Count(output, "[GameAnalytics] event Pirate"));
            output = output.Substring(before);
            Assert.DoesNotContain("game key stand-in-game-key", output);
            // Each tracker's session must start before its first AppInfo, so no event of the new
            // start goes out under the normal keys.
            Assert.InRange(output.IndexOf("[GameAnalytics] session started, game key stand-in-pirate-game-key"), 0, output.IndexOf("[GameAnalytics] event AppInfo"));
            Assert.InRange(output.IndexOf("[Flurry] session started for app stand-in-pirate-flurry-app"), 0, output.IndexOf("[Flurry] AppInfo"));
        }
        finally
        {
            // The reroute changes the shared analytics settings, so they are reset for later
            // tests.
            GameAnalytics.SettingsGA.SetGameKey(0, string.Empty);
            GameAnalytics.SettingsGA.SetSecretKey(0, string.Empty);
        }
    }

    [Fact]
    public void PausingWithLittleEnergySchedulesBothNotificationsAndResumingCancelsThem()
    {
        Play("wait 1");
        var energy = EnergyManager.instance;
        // Using energy minus half the maximum leaves exactly half, for example 15 left of 30.
        energy.UseEnergy(energy.energy - energy.maximumEnergy / 2, false, GameTracker.ResourceLocation.LevelStart);
        int from = Output.Length;
        string output = Play("pause", "resume").Substring(from);
        Assert.DoesNotContain("Your energy is full again", output);
        // At exactly half energy, only the come-back reminder is scheduled.
        Assert.Contains("in 258000 s: \"Game\" \"We miss you! Come back and jump through new levels.\"", output);

        energy.UseEnergy(1, false, GameTracker.ResourceLocation.LevelStart);
        from = Output.Length;
        output = Play("pause", "resume").Substring(from);
        // One below half, the full-energy reminder is due once every missing point regenerates.
        // For example, 16 missing points give 16 times the regeneration duration.
        int missing = energy.maximumEnergy - energy.energy;
        Assert.Contains("in " + missing * energy.energyRegenerationDurationInSeconds + " s: \"Game\" \"Your energy is full again. Time to jump!\"", output);
        // Resuming cancels both scheduled reminders.
        Assert.Equal(2, Count(output, "[Notifications] cancelled #"));

        from = Output.Length;
        // Turning notifications off in the menu stops any scheduling on pause.
        output = Play("click ShowNotificationsToggle", "pause", "resume").Substring(from);
        Assert.DoesNotContain("[Notifications] scheduled", output);
    }

    [Fact]
    public void TheInviteDialogIsCancelledAndInvitedFriendsEarnTheRewardsOfEachThresholdReached()
    {
        string output = PlayWithCheats("wait 1", "click FriendInviteOpenNativeInviteDialogButton", "click CheatGuiButton", "click FriendInvites");
        Assert.Contains("[Facebook] invite dialog \"Come and Play This Game!\": cancelled", output);
        Assert.Contains("Friend invite cancelled", output);
        // A cancelled invite grants nothing, so premium stays at the 10 the profile starts with.
        Assert.Equal(10, PremiumProfile.instance.premium1);

        // Thresholds: 1 friend 5 gems, 2 friends 10, 3 friends 20.
        output = Play("type FriendInvites.InviteFriends.count 2", "click InviteFriends", "screen");
        // Two friends reach the first two thresholds: 10 + 5 + 10 = 25. Only the third threshold's
        // 20 remains.
        Assert.Equal(25, PremiumProfile.instance.premium1);
        Assert.Contains("FacebookRemainingLumsText: \"20\"", output.Substring(output.LastIndexOf("== MainMenu")));

        output = Play("type FriendInvites.InviteFriends.count 5", "click InviteFriends", "key Escape", "screen");
        // The last threshold adds 20, giving 45. The count stays at 3 although 5 were typed, and
        // nothing remains.
        Assert.Equal(45, PremiumProfile.instance.premium1);
        Assert.Equal(3, FriendInvites.instance.invitedFriends);
        Assert.Contains("FacebookRemainingLumsText: \"0\"", output.Substring(output.LastIndexOf("== MainMenu")));
    }

    [Fact]
    public void TheRemainingInviteRewardsAreThoseOfEveryThresholdNotYetReached()
    {
        Play("wait 1");
        // Thresholds at 2 friends (10 gems) and 3 friends (20 gems) only.
        Configuration.instance.friendInviteRewardConfigurations.RemoveAt(0);
        // The next native dialog returns this one friend instead of a cancel.
        FacebookSdk.FacebookInviteDialog.InviteFriendsOnNextDialog("friend1");

        string output = Play("click FriendInviteOpenNativeInviteDialogButton", "screen");
        Assert.Equal(1, FriendInvites.instance.invitedFriends);
        // One friend reaches neither remaining threshold, so 10 + 20 = 30 is still to be earned.
        Assert.Contains("FacebookRemainingLumsText: \"30\"", output.Substring(output.LastIndexOf("== MainMenu")));
    }

    /// <summary>What a level does when its newly finished: the level state, Finish handing the level to Rating, the way back through the loading scene.</summary>
    private static void FinishLevelAndLeave(Rating rating, string level)
    {
        // Setting Level first makes the loading scene's return count as leaving a level.
        UnityEngine.Object.FindObjectOfType<SceneState>().state = SceneState.State.Level;
        // The target is looked up by name in the Core package, and a missing name would set null.
        rating.lastNewlyFinishedLevel = (LevelTargetInfo)LevelPackages.instance.GetPackageInfo("Core").targets.Find(t => t.name == level);
        SceneFader.instance.LoadScene("QuickLoadingScene", true);
    }

    [Fact]
    public void AfterANewlyFinishedListedLevelTheMenuAsksForARatingUntilThePlayerRates()
    {
        Launch();
        // Scene 0 does not hold the rating service yet (see the report); until it does, it is put there as scene 0 would.
        var rating = UnityEngine.Object.FindObjectOfType<Rating>();
        // Only the levels listed here trigger the rating prompt.
        Scenes.Serialize(rating, "occurrances", "Level_02", "Level_04");
        Play("wait 1", "click CloseStoryButton");

        FinishLevelAndLeave(rating, "Level_01");
        string output = Play("wait 3", "screen");
        // Level_01 is not listed, so the menu opens with no window.
        Assert.Contains("Windows=,", output.Substring(output.LastIndexOf("== MainMenu")));

        FinishLevelAndLeave(rating, "Level_02");
        output = Play("wait 3", "screen", "click RateButton");
        // Level_02 is listed and the player has not rated yet, so the rating window shows. Its
        // button opens the store page and records the click.
        Assert.Contains("Windows=RatingWindow", output.Substring(output.LastIndexOf("== MainMenu")));
        Assert.Contains("RateButton [button]", output.Substring(output.LastIndexOf("== MainMenu")));
        Assert.Contains("[StorePage] opened the page of ", output);
        Assert.True(StatisticsProfile.instance.ratingButtonClicked);

        FinishLevelAndLeave(rating, "Level_04");
        output = Play("key Escape", "wait 3", "screen");
        // Level_04 is listed, but the player has already rated, so no window opens.
        Assert.Contains("Windows=,", output.Substring(output.LastIndexOf("== MainMenu")));
    }
}
