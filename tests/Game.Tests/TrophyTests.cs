using Xunit;

// A finish with chosen run values is played out through LevelTargetInfo as the level's LevelInformer calls it
// (see Domain.FinishLevel); LevelTests, LevelSceneTests and LevelContentTests win the levels by play.
public class TrophyTests : DomainTest
{
    [Fact]
    public void FinishingALevelCollectsTheTrophiesWhoseGoalIsMetWithAKeyEach()
    {
        Play("wait 1", "click CloseStoryButton");

        // Level_01: finish, 3 jellies, 45 s; the run takes 50 s and gathers 25 jellies.
        Domain.FinishLevel("Level_01", timeMs: 50000, jellies: 25, jelliesInLevel: 30, jumps: 10);
        string output = Next("wait 0.5", "screen");

        var level = Domain.Level("Level_01");
        Assert.True(level.IsLevelTrophyCollected(1));
        Assert.True(level.IsLevelTrophyCollected(2));
        Assert.False(level.IsLevelTrophyCollected(3));
        Assert.False(level.IsLevelTrophyCollected(4));
        Assert.Contains("CurTrophiesCountText: \"2\"", output);
        Assert.Contains("CurKeysCountText: \"2\"", output);
        Assert.Contains("Windows=,", output);
        Assert.True(MiniGameManager.instance.showMinigameScreenOnNextMainMenuSceneLoad);
    }

    [Fact]
    public void TrophyGoalsCountTimeInHundredthsJelliesAsAMinimumAndJumpsAsALimit()
    {
        Play("wait 1");

        // Level_01's time trophy: 45 s, 45.009 s still counts; Level_02's jumps trophy: 25 jumps at most;
        // Level_02's lums trophy: its 2 jellies, every jelly of the level.
        Domain.MarkDone("Intro", "Level_01");
        Domain.FinishLevel("Level_01", timeMs: 45009, jellies: 0, jelliesInLevel: 30, jumps: 0);
        Domain.FinishLevel("Level_02", timeMs: 60000, jellies: 1, jelliesInLevel: 2, jumps: 26);
        Assert.True(Domain.Level("Level_01").IsLevelTrophyCollected(3));
        Assert.False(Domain.Level("Level_02").IsLevelTrophyCollected(2));
        Assert.False(Domain.Level("Level_02").IsLevelTrophyCollected(3));

        Domain.FinishLevel("Level_02", timeMs: 60000, jellies: 2, jelliesInLevel: 2, jumps: 25);
        Assert.True(Domain.Level("Level_02").IsLevelTrophyCollected(2));
        Assert.True(Domain.Level("Level_02").IsLevelTrophyCollected(3));
        Assert.Equal(0, TrophyManager.instance.getTotalCollectedTrophiesCount(ATrophy.TrophyClass.Special));
    }

    [Fact]
    public void SpecialTrophiesUnlockAfterTheConfiguredLevelAndCountOnlyInRunsThatStartWithTheThreeOthers()
    {
        Play("wait 1");
        Assert.Equal(3, Configuration.instance.specialTrophyUnlockLevelThreshold);

        Domain.FinishLevelWithAllTrophies("Level_01");
        Domain.FinishLevelWithAllTrophies("Level_02");
        Assert.False(StatisticsProfile.instance.specialTrophyUnlocked);
        Assert.False(Domain.Level("Level_01").IsLevelTrophyCollected(4));

        // The third level of the main path, won with its three trophies, unlocks the crown challenges.
        Domain.FinishLevelWithAllTrophies("Level_03");
        Assert.True(StatisticsProfile.instance.specialTrophyUnlocked);
        Assert.False(Domain.Level("Level_03").IsLevelTrophyCollected(4));

        Domain.FinishLevelWithAllTrophies("Level_01");
        Assert.True(Domain.Level("Level_01").IsLevelTrophyCollected(4));
        Assert.Equal(1, TrophyManager.instance.getTotalCollectedTrophiesCount(ATrophy.TrophyClass.Special));
        Assert.Equal(9, TrophyManager.instance.getTotalCollectedTrophiesCount(ATrophy.TrophyClass.Normal));

        // A normal trophy is worth a key, the special one three.
        Play("wait 1");
        Assert.Equal(9 + 3, KeysProfile.instance.keys);
    }

    [Fact]
    public void ALevelRowWhoseFinishAndUnusedTrophySlotsHaveNoParameterIsRead()
    {
        var levels = new System.Collections.Generic.List<TargetConfigEntry>();
        Configuration.ReadLines(System.Text.Encoding.UTF8.GetBytes(
            "Type,Name,LevelPackage,PreLevels,Spline,Bias,Lums,EnergyCosts,Trophy0,TParam0,Trophy1,TParam1,Trophy2,TParam2,Trophy3,TParam3,Rewards,TrophyCost\n" +
            "LEVEL,Level_01,Core,Intro,Path_Core,0,4,2,FINISH,,LUMS,3,,,,,,\n"),
            csvReader => Configuration.AddLevelConfiguration(levels, csvReader));

        var level = Assert.IsType<LevelTargetConfigEntry>(Assert.Single(levels));
        Assert.IsType<FinishTrophy>(level.levelTrophies[0]);
        Assert.IsType<LumsTrophy>(level.levelTrophies[1]);
        Assert.Null(level.levelTrophies[2]);
    }
}
