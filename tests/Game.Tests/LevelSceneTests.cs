/*
 * Tests of a level run and its win screen. WinLevel1 enters Level_01 and plays Start followed by
 * Climb up to the Win screen, and the trophy tests change profile state first so that the win is
 * judged against it. Other tests cover the checkpoint coin shop, camera clip planes, a win screen
 * whose selected target is not a level, air time and the level-start interstitial.
 */
using System.Linq;
using TordeRel;
using Xunit;

public class LevelSceneTests : LevelTest
{
    /// <summary>Wins Level_01 by play from its start screen and returns the Win screen.</summary>
    private string WinLevel1()
    {
        Enter("Level_01");
        return LastScreen(Play(Start.Concat(Climb).Concat(new[] { "screen" }).ToArray()));
    }

    [Fact]
    public void ACheckpointWithoutCoinsOpensTheCoinsShopInTheLevelWhosePurchaseIsAnsweredUnpaid()
    {
        Enter("Level_02");
        Play(Start.Concat(new[] { "tap", "wait 1" }).ToArray());
        // Spending every premium1 coin leaves none for the checkpoint, so the reset button opens
        // the coins shop instead.
        PremiumProfile.instance.DecreasePremium(PremiumProfile.instance.premium1, GameTracker.ResourceLocation.CheatGuiSource);

        string output = LastScreen(Play("click ResetFromCheckpointButton", "wait 0.5", "screen"));
        Assert.Contains("Windows=CoinsShop", output);
        Assert.Contains("IAPPackageCostText: \"1,99 €\"", output);

        // The shop's first buy button, whatever its name.
        output = LastScreen(Play("click " + UnityEngine.Object.FindObjectOfType<BuyIAPPackageButton>().name, "wait 1", "screen"));
        Assert.Contains("Windows=PurchaseErrorWindow", output);
        Assert.Equal(0, PremiumProfile.instance.premium1);
        // The unpaid purchase leaves the level in the Dead state with the coins still at 0.
        Assert.Equal(LevelStateManager.LevelState.Dead, State);
    }

    [Fact]
    public void WinningTheThirdTrophyPastTheThresholdUnlocksTheCrownAndShowsItsTutorial()
    {
        Play("wait 1");
        // Profile state is set after the first second of play and before WinLevel1 enters the
        // level, so the win reads these values.
        StatisticsProfile.instance.highestSucceededLevel = 3;
        TargetProfile.instance.SetTrophyCollected(Level("Level_01"), Level("Level_01").trophies[1]);

        string output = WinLevel1();
        Assert.True(StatisticsProfile.instance.specialTrophyUnlocked);
        Assert.Contains("TutorialText: \"You unlocked a crown challenge!", output);

        Play("click CompleteTutorialButton");
        Assert.True(TutorialManager.instance.IsCompleted("FirstCrownChallengeUnlock"));
    }

    [Fact]
    public void TheWinScreenShowsOnlyTheCrownTrophyWithBothGoalsOnceTheCrownWasOpenAtTheStart()
    {
        Play("wait 1");
        StatisticsProfile.instance.specialTrophyUnlocked = true;
        foreach (var trophy in Level("Level_01").trophies.Take(3))
            TargetProfile.instance.SetTrophyCollected(Level("Level_01"), trophy);

        string output = WinLevel1();
        // With the crown open from the start and the first three trophies already held, the
        // Trophy4 slot holds a LUMSINTIME trophy and no FINISH trophy is shown.
        Assert.Matches("Trophy4\\s+LUMSINTIMETrophy\\(Clone\\)", output);
        // Every jelly of the level, then the time.
        Assert.Matches("Target: \"4\"\\s+Reached: \"4\"\\s+SecondTarget: \"40\\.00s\"\\s+SecondReached: \"0[34]\\.\\d\\ds\"", output);
        Assert.DoesNotContain("FINISHTrophy", output);
    }

    [Fact]
    public void APerspectiveCameraOverALowLevelRectBehindTheOriginKeepsTheRectBetweenItsClipPlanes()
    {
        Enter("Level_01");
        var camera = UnityEngine.Object.FindObjectOfType<UnityEngine.Camera>();
        var rect = UnityEngine.Object.FindObjectOfType<LevelRect>();
        // The rect is moved to z = 3 and made low and wide (y from -2 to 0). The assertion then
        // measures the z distance from the camera to the rect and requires it to lie between the
        // near and far clip planes.
        camera.orthographic = false;
        rect.transform.position = new UnityEngine.Vector3(0f, 0f, 3f);
        rect.Rect = new UnityEngine.Rect(-5f, -2f, 10f, 2f);
        Play("wait 0.1");

        Assert.InRange(rect.transform.position.z - camera.transform.position.z, camera.nearClipPlane, camera.farClipPlane);
    }

    [Fact]
    public void TheWinScreenKeepsItsTrophiesWhenNoLevelIsSelected()
    {
        WinLevel1();
        // Only output produced after the win is searched, so text from earlier in the run can't
        // decide the result.
        int from = Output.Length;
        // Intro is not a level, yet with it selected the win screen must keep its Trophy3 slot
        // filled.
        TargetManager.instance.SetSelectedTarget(Domain.Target("Intro"), false);

        string output = LastScreen(Play("wait 0.2", "screen"));
        Assert.DoesNotContain("NullReferenceException", Output.Substring(from));
        Assert.Matches("Trophy3\\s+\\w+Trophy\\(Clone\\)", output);
    }

    [Fact]
    public void TheCharacterMeasuresItsTimeInTheAir()
    {
        WinLevel1();
        Assert.True(StatisticsProfile.instance.airTime > 0);
    }

    [Fact]
    public void TheLevelsStartScreenShowsTheLevelStartInterstitial()
    {
        // The text returned by Enter already holds the ad network's level-start line.
        Assert.Contains("[AdNetwork] interstitial shown at LevelStart", Enter("Level_01"));
    }
}
