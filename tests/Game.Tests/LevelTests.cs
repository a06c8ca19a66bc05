/*
 * Levels are driven the way a player drives them: typed lines for clicks, waits, taps and keys,
 * with asserts made against the level state, the profiles and the printed screens. LevelTest adds
 * the steps the tests share. Enter selects a level and loads it through the quick loading scene.
 * Start and Climb are line runs that each expect the screen the previous step left. Calling them
 * out of order (Start before Enter, Climb before Start) feeds taps to the wrong screen. Each test
 * gets a fresh GameTest, so energy, coins and retries begin at a new profile's values.
 */
using System.Linq;
using TordeRel;
using UnityEngine;
using Xunit;

/// <summary>Enters levels as the level info window's enter button does, and plays them by typed lines.</summary>
public abstract class LevelTest : GameTest
{
    /// <summary>From the start screen: start, let the character emerge, tap to start and land on the ground.</summary>
    protected static readonly string[] Start = { "click StartLevelButton", "wait 0.5", "tap", "wait 0.6" };

    /// <summary>From the ground of the first levels' shaft: up the left wall, over to the right one, back up to the finish.</summary>
    protected static readonly string[] Climb = { "tap", "wait 0.9", "tap", "wait 1.2", "tap", "wait 2" };

    /// <summary>
    /// First throws when no target in any package has the name, and the cast throws when the target
    /// found is not a level.
    /// </summary>
    protected static LevelTargetInfo Level(string name)
    {
        return (LevelTargetInfo)LevelPackages.instance.levelPackages.SelectMany(p => p.targets).First(t => t.name == name);
    }

    /// <summary>Selects the level, loads it through the quick loading scene and waits for its start screen.</summary>
    protected string Enter(string name)
    {
        // Launches the game if it is not running yet, and runs a second of it before
        // TargetManager.instance is used below.
        Play("wait 1");
        TargetManager.instance.SetSelectedTarget(Level(name), false);
        // The quick loading scene loads whichever target is selected, so the selection must come
        // first.
        SceneFader.instance.LoadScene("QuickLoadingScene", true);
        // Play returns everything printed since the test began, not only these two lines, which is
        // why callers pass the result to LastScreen.
        return Play("wait 2", "screen");
    }

    /// <summary>
    /// Searched for on each read, so it follows the character across reloads; it is null while no
    /// CharacterPhysics is in the scene.
    /// </summary>
    protected static CharacterPhysics Character { get { return Object.FindObjectOfType<CharacterPhysics>(); } }

    /// <summary>
    /// Read at each access, so an assert sees the state left by the latest Play.
    /// </summary>
    protected static LevelStateManager.LevelState State { get { return LevelStateManager.instance.State; } }

    /// <summary>The last screen printed in the output.</summary>
    protected static string LastScreen(string output)
    {
        // Every printed screen begins with "== " and its scene name. With no screen in the output,
        // LastIndexOf gives -1 and Substring throws, so a test must have typed "screen" at least
        // once.
        return output.Substring(output.LastIndexOf("== "));
    }
}

public class LevelTests : LevelTest
{
    [Fact]
    public void ALevelEnteredFromTheMapShowsItsStartStartingPaysItsEnergyAndLeavingGoesBackToTheMap()
    {
        // The full path from launch: intro story, the map, Level_01 and its enter button.
        string output = LastScreen(Play("wait 2", "click Intro", "wait 1", "click CloseStoryButton", "wait 2",
            "click Level_01", "wait 1", "click CanvasEnterLevelButton", "wait 2.5", "screen"));
        Assert.StartsWith("== Level", output);
        Assert.Contains("LevelInfoSetter: \"Level 1\"", output);
        Assert.Contains("LevelStartEnergyText: \"2\"", output);
        // Entering does not spend energy: a new profile's 30 stays until the start button pays the
        // 2 shown, leaving 28 below.
        Assert.Equal(30, EnergyManager.instance.energy);

        Play("click StartLevelButton", "wait 0.1");
        Assert.Equal(28, EnergyManager.instance.energy);
        Assert.Equal(LevelStateManager.LevelState.StartAnimations, State);

        // Back on the start screen after a reset, the back key leaves the level.
        output = LastScreen(Play("wait 0.5", "key Escape", "click ResetLevelButton", "wait 1.5", "key Escape", "wait 2", "screen"));
        // The first Escape pauses the run. The reset returns to the start screen, where a second
        // Escape leaves to the map.
        Assert.StartsWith("== MainMenu", output);
        Assert.Contains("Screens=Map", output);
    }

    [Fact]
    public void TheLevelBuildsFromItsFileTheCharacterEmergesTapsJumpAndTheFinishWins()
    {
        // The level objects are built from the level's file before the start, but the character's
        // Body is not there yet.
        string output = LastScreen(Enter("Level_01"));
        Assert.Contains("LevelObjectsRoot", output);
        Assert.Contains("Finish(Clone)", output);
        Assert.DoesNotContain("Body", output);

        // Half a second after the start button, the character has emerged and the tap-to-start
        // screen shows.
        output = LastScreen(Play("click StartLevelButton", "wait 0.5", "screen"));
        Assert.Contains("Screens=TapToStart", output);
        Assert.Contains("Body", output);

        Play("tap", "wait 0.6");
        Assert.Equal(LevelStateManager.LevelState.Playing, State);
        // The tap that starts the run lands the character on the ground's normal layer.
        Assert.Equal(CharacterPhysics.normalLayer, Character.ConnectedTo.Value.colliderLayer);

        // The jump from the ground runs up the slide wall, which the character grips.
        Play(Climb.Take(2).ToArray());
        // Only the first Climb step (tap, wait 0.9) has run, which leaves the character on the
        // slide wall.
        Assert.Equal(CharacterPhysics.slideWallLayer, Character.ConnectedTo.Value.colliderLayer);

        // The rest of Climb, with "screen" appended, reaches the finish. JumpsText counts the
        // three Climb taps; the tap that started the run is not counted.
        output = LastScreen(Play(Climb.Skip(2).Concat(new[] { "screen" }).ToArray()));
        Assert.Equal(LevelStateManager.LevelState.Win, State);
        Assert.Contains("Screens=Win", output);
        Assert.Contains("JumpsText: \"3\"", output);
        Assert.Contains("CollectedIngameLumsText: \"4\"", output);
        // The pattern accepts 03.00s to 04.99s, which leaves frame timing some slack around
        // Climb's 4.1 s of waits.
        Assert.Matches("TimeThisRunText: \"0[34]\\.\\d\\ds\"", output);
        Assert.Contains("Target: \"45.00s\"", output);
        Assert.True(TargetProfile.instance.IsLevelDone(Level("Level_01")));
        Assert.True(TargetProfile.instance.IsTrophyCollected(Level("Level_01"), Level("Level_01").trophies[0]));
    }

    [Fact]
    public void ALevelLoadedWithNothingListeningToItsStateStillGoesThroughItsReset()
    {
        // The loading manager loads what the level queues, here the inventory's anchor, as in the level.
        Load(() =>
        {
            Scenes.Add<LoadingManager>("LoadingManager");
            Scenes.Add<LevelStateManager>("LevelStateManager");
            // The second argument parents the anchor's Rigidbody2D under the RigidBodyOffset
            // object.
            Scenes.Add<Rigidbody2D>("AnchorPoint", Scenes.Add<RigidBodyOffset>("InventoryItemAnchor").transform);
        });
        UnityEngine.StandIn.Player.Run(1f);

        // Reaching CameraRepositioning shows the reset ran with no listener hooked to the state.
        Assert.Equal(LevelStateManager.LevelState.CameraRepositioning, State);
    }

    [Fact]
    public void ALevelResetPutsAScaledTimeBackToNormalSpeed()
    {
        Enter("Level_01");
        Play(Start);
        var scaler = Object.FindObjectOfType<TimeScaler>();
        scaler.timeScale = 0.5f;
        scaler.StartTimeScaling();
        Play("wait 0.1");
        // A tenth of a second after StartTimeScaling, the engine's scale is the scaler's 0.5.
        Assert.Equal(0.5f, Time.timeScale);

        // Reset from the pause menu, then Start again. The scale must be back to 1 although the
        // scaler was never stopped.
        Play(new[] { "key Escape", "click ResetLevelButton", "wait 1.5" }.Concat(Start).ToArray());
        Assert.Equal(LevelStateManager.LevelState.Playing, State);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EachHardStopShortensTheTailSmoothlyNotOnlyTheFirst()
    {
        Enter("Level_01");
        // The character slides down the wall onto the ground: the first hard stop, its ramp ended a second later.
        Play(Start.Concat(new[] { "wait 1" }).ToArray());
        var trail = Character.GetComponentInChildren<TrailRenderer>();

        // After a reset it slides down again, and lands as hard.
        Play("key Escape", "click ResetLevelButton", "wait 1.5", "click StartLevelButton", "wait 0.5", "tap");
        // Polls in 0.02 s steps, at most 50 (one second), until the character touches the ground.
        // ConnectedTo is nullable, so HasValue is checked first.
        for (int frame = 0; frame < 50 && !(Character.ConnectedTo.HasValue && Character.ConnectedTo.Value.colliderLayer == CharacterPhysics.normalLayer); frame++)
            Play("wait 0.02");
        Assert.Equal(CharacterPhysics.normalLayer, Character.ConnectedTo.Value.colliderLayer);
        // A trail time between 0.1 and 0.35 shows the second landing also shortened the tail.
        Assert.InRange(trail.time, 0.1f, 0.35f);
    }

    [Fact]
    public void ARunOfOverAnHourShowsItsTimeInMinutesAndSeconds()
    {
        Enter("Level_01");
        Play(Start.Concat(Climb).ToArray());
        // Adds exactly 3,600,000 ms, so the shown time runs past 60 minutes and keeps its seconds
        // part.
        LevelAnalytic.timeAnalyticBinding.Data.AddMS(60 * 60 * 1000);

        Assert.Matches("TimeThisRunText: \"60m0[34]\\.\\d\\ds\"", LastScreen(Play("screen")));
    }

    [Fact]
    public void ALethalPartKillsWithTheDeathItCauses()
    {
        Enter("Level_02");
        string output = LastScreen(Play(Start.Concat(new[] { "tap", "wait 1", "screen" }).ToArray()));

        Assert.Equal(LevelStateManager.LevelState.Dead, State);
        Assert.Contains("Screens=Fail", output);
        Assert.Equal(CharacterDeathInformation.TypeOfDeath.Buzzsaw, LevelStateManager.instance.lastDeathInformation.deathType);
        Assert.Equal(1, Level("Level_02").numberOfDeaths);
        // After a death the body is kinematic, so it stops falling.
        Assert.True(Character.RigidBody2D.isKinematic);

        // A lethal part that names no death kills with the default one.
        Object.DestroyImmediate(Object.FindObjectOfType<Death>());
        // From the fail screen a reset skips the start button and goes straight to tap-to-start.
        Play("click ResetLevelButton", "wait 1.5", "tap", "wait 0.6", "tap", "wait 1");
        Assert.Equal(LevelStateManager.LevelState.Dead, State);
        Assert.Equal(CharacterDeathInformation.TypeOfDeath.Default, LevelStateManager.instance.lastDeathInformation.deathType);
    }

    [Fact]
    public void TheJKeyStartsAndJumpsAndGoingToTheBackgroundPausesOnlyARunningLevel()
    {
        Enter("Level_01");
        Play("click StartLevelButton", "wait 0.5", "pause", "resume");
        Assert.Equal(LevelStateManager.LevelState.TapToStart, State);

        Play("key J", "wait 0.6");
        Assert.Equal(LevelStateManager.LevelState.Playing, State);
        // The first J only starts the run, so no jump is counted yet.
        Assert.Equal(0, LevelAnalytic.jumpAnalyticBinding.Data.JumpCount);
        Play("key J", "wait 0.1");
        Assert.Equal(1, LevelAnalytic.jumpAnalyticBinding.Data.JumpCount);
        // The second J is a real jump, counted and pushing the body upward faster than 5.
        Assert.True(Character.RigidBody2D.velocity.y > 5f);

        Play("pause");
        Assert.Equal(LevelStateManager.LevelState.Pause, State);
    }

    [Fact]
    public void ACheckpointPassedIsWhereTheCharacterContinuesForCoinsOrFreeWithUnlimitedCheckpoints()
    {
        Enter("Level_02");
        string output = LastScreen(Play(Start.Concat(new[] { "tap", "wait 1", "screen" }).ToArray()));
        // Checkpoint 1 is passed before the buzzsaw death.
        Assert.Equal(1, LevelCheckpointHandler.lastTriggeredRespawnableCheckpoint.id);
        Assert.Contains("Passed", output);
        Assert.Contains("CheckpointCostsText: \"10\"", output);

        Play("click ResetFromCheckpointButton", "wait 1");
        Assert.Equal(0, PremiumProfile.instance.premium1);
        Assert.Equal(LevelStateManager.LevelState.TapToStartWithoutRetryCost, State);
        // The character continues at the checkpoint's position, not at the level start (-2, 1.5).
        Assert.Equal(new Vector2(-2f, 4.2f), Character.RigidBody2D.position);

        // Continued, the character slides down the wall it gripped, no faster than the wall lets it.
        Play("tap", "wait 0.6");
        Assert.Equal(CharacterPhysics.slideWallLayer, Character.ConnectedTo.Value.colliderLayer);
        // Sliding on the wall caps the fall speed between -2.5 and -3.2.
        Assert.InRange(Character.RigidBody2D.velocity.y, -3.2f, -2.5f);

        // Without coins the shop opens instead; with the unlimited package it is free.
        Play("wait 1", "tap", "wait 1");
        Assert.Equal(LevelStateManager.LevelState.Dead, State);
        output = LastScreen(Play("click ResetFromCheckpointButton", "wait 0.5", "screen"));
        Assert.Contains("Windows=CoinsShop", output);
        // With no coins the shop opens and the character stays dead.
        Assert.Equal(LevelStateManager.LevelState.Dead, State);

        Profile.instance.unlimitedCheckpointsShopPackageBought = true;
        Play("click ResetFromCheckpointButton", "wait 1");
        Assert.Equal(LevelStateManager.LevelState.TapToStartWithoutRetryCost, State);
        Assert.Equal(0, PremiumProfile.instance.premium1);
        // Two uses are counted, the paid one and the free one. The attempt that opened the shop
        // adds none.
        Assert.Equal(2, StatisticsProfile.instance.totalTimesCheckpointUsed);
    }

    [Fact]
    public void RetriesCountDownAndAFullResetStartsOver()
    {
        Enter("Level_02");
        string output = Play(Start.Concat(new[] { "screen" }).ToArray());
        // A new run starts with 3 retries.
        Assert.Contains("SetRetriesText: \"3\"", LastScreen(output));

        // A quick retry costs one more and starts with none of the jelly taken before the death; with none left, the
        // next start pays the energy again and refills them.
        for (int retries = 2; retries >= 0; retries--)
        {
            output = LastScreen(Play("tap", "wait 1", "click ResetLevelButton", "wait 1.5", "tap", "wait 0.6", "screen"));
            Assert.Contains("SetRetriesText: \"" + retries + "\"", output);
            Assert.Contains("CollectedIngameLumsText: \"0\"", output);
        }
        // Level_02's energy cost here is 3: 30 becomes 27 at the first start, and 27 becomes 24
        // once the retries are used up.
        Assert.Equal(27, EnergyManager.instance.energy);
        Play("tap", "wait 1", "click ResetLevelButton", "wait 1.5", "tap", "wait 0.6");
        Assert.Equal(24, EnergyManager.instance.energy);
        // Paying energy again refills the retries to 3.
        Assert.Equal(3, Object.FindObjectOfType<LevelRetries>().RetriesLeft);

        // A full reset from the pause screen clears the checkpoint and goes back to the start screen.
        output = LastScreen(Play("tap", "wait 0.3", "click PauseLevelButton", "click ResetLevelButton", "wait 1.5", "screen"));
        Assert.Equal(LevelStateManager.LevelState.StartScreen, State);
        Assert.Contains("StartLevelButton [button]", output);
        // Unlike a quick retry, a full reset clears the checkpoint, and the character goes back to
        // the level start.
        Assert.Null(LevelCheckpointHandler.lastTriggeredRespawnableCheckpoint);
        Assert.Equal(new Vector2(-2f, 1.5f), Character.RigidBody2D.position);
    }

    [Fact]
    public void InTheMenuTheBackKeyAsksToExitAndExitQuits()
    {
        string output = LastScreen(Play("wait 1", "click CloseStoryButton", "key Escape", "screen"));
        Assert.Contains("Windows=ExitConfirmation", output);
        Assert.Contains("ExitGameButton [button]", output);

        Play("click ExitGameButton", "screen");

        Assert.True(UnityEngine.StandIn.Player.QuitRequested);
    }

    [Fact]
    public void TheBackKeyPausesAndResumesALevel()
    {
        Enter("Level_01");
        Play(Start);
        string output = LastScreen(Play("tap", "wait 0.2", "key Escape", "screen"));
        Assert.Equal(LevelStateManager.LevelState.Pause, State);
        Assert.Contains("Screens=Pause", output);

        // Paused, the level stands still.
        var position = Character.RigidBody2D.position;
        Play("wait 1");
        // A second of waiting while paused leaves the body exactly where it was.
        Assert.Equal(position, Character.RigidBody2D.position);

        Play("click ResumeLevelButton");
        // Resuming returns to tap-to-start without a retry cost, not straight to Playing.
        Assert.Equal(LevelStateManager.LevelState.TapToStartWithoutRetryCost, State);
        Play("key Escape");
        Assert.Equal(LevelStateManager.LevelState.Pause, State);
        output = LastScreen(Play("key Escape", "tap", "wait 0.2", "screen"));
        Assert.Equal(LevelStateManager.LevelState.Playing, State);
        Assert.NotEqual(position, Character.RigidBody2D.position);
        // Pausing and resuming spend no retry: 3 are still left.
        Assert.Contains("SetRetriesText: \"3\"", output);
    }

    [Fact]
    public void ASecretRoomEnteredIsUnlockedAndOpensItsWindowAndItsHintIsBoughtWithCoins()
    {
        Enter("Level_03");
        Play(Start);
        PremiumProfile.instance.IncreasePremium(20, GameTracker.ResourceLocation.CheatGuiSource);
        string output = LastScreen(Play("click PauseLevelButton", "screen"));
        Assert.Contains("HintCostText: \"20\"", output);

        output = LastScreen(Play("click UnlockRandomSecretHintButton", "screen"));
        Assert.True(Level("Level_03").IsLevelSecretHintUnlocked("secret_1"));
        // With the 20 added, a 20-coin hint leaves 10 coins. Together with the checkpoint test,
        // where paying 10 leaves 0, this implies a new profile holds 10 coins.
        Assert.Equal(10, PremiumProfile.instance.premium1);
        Assert.Contains("Windows=LevelSecretHintPurchaseInfoWindow", output);
        // Once bought, the hint button is no longer shown.
        Assert.DoesNotContain("UnlockRandomSecretHintButton", output);

        // The back key closes the window and continues the level.
        output = LastScreen(Play("key Escape", "tap", "tap", "wait 0.9", "tap", "wait 0.8", "screen"));
        Assert.True(Level("Level_03").IsLevelSecretRoomUnlocked("secret_1"));
        Assert.Contains("Windows=SecretRoomOpened", output);
        Assert.Contains("HintMarker", output);
        // Entering the room is enough to unlock it and count it in the statistics.
        Assert.Equal(1, StatisticsProfile.instance.enteredSecretRooms);

        // After 2.5 s the room's window has closed, and the window list is empty.
        Assert.Contains("Windows=,", LastScreen(Play("wait 2.5", "screen")));
    }
}
