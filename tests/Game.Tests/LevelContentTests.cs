using System.Linq;
using Xunit;
using LevelState = LevelStateManager.LevelState;

/// <summary>The levels' content played by typed lines: rewards picked up, puzzle tiles, trophies.</summary>
public class LevelContentTests : LevelTest
{
    private static string[] Lines(params string[] lines)
    {
        return Start.Concat(lines).ToArray();
    }

    [Fact]
    public void ARewardPickedUpIsGrantedInItsWindowPlayGoesOnToTheFinishAndAReplayDoesNotGiveItAgain()
    {
        Enter("Level_01");
        // Leaving the left wall early goes high up the right wall, to the reward.
        string output = LastScreen(Play(Lines("tap", "wait 0.4", "tap", "wait 1", "screen")));
        Assert.Equal(LevelState.Reward, State);
        Assert.Contains("Windows=RewardWindow", output);
        Assert.Contains("RewardHeaderText: \"Lums\"", output);
        Assert.Contains("RewardTextSetter: \"50\"", output);
        Assert.True(Level("Level_01").IsRewardCollected(Level("Level_01").rewards[1]));

        output = LastScreen(Play("click ResumeLevelButton", "tap", "wait 2.2", "tap", "wait 1", "screen"));
        Assert.Equal(LevelState.Win, State);
        Assert.Contains("Screens=Win", output);

        Play("click ResetLevelButton", "wait 1.5");
        output = LastScreen(Play(Lines("tap", "wait 0.4", "tap", "wait 1", "screen")));
        Assert.Equal(LevelState.Playing, State);
        Assert.Contains("Windows=,", output);
    }

    [Fact]
    public void BothTilesOfPuzzle1PickedUpInLevels2And3OpenTheTreasureWhoseConfirmationGrantsItsReward()
    {
        Enter("Level_02");
        Play(Lines("tap", "wait 0.3", "tap", "wait 0.3", "click ResumeLevelButton", "tap", "wait 0.3", "click ResumeLevelButton", "tap", "wait 0.5"));
        Assert.Equal(LevelState.Win, State);
        Assert.True(PuzzleManager.instance.getPuzzle(1).IsPuzzleTileFound(0));
        Assert.Equal(Level("Level_02").GetRewardCount(), Level("Level_02").GetGatheredRewardCount());
        Play("click LeaveLevelButton", "wait 2");

        // A late jump from the left wall of level 3 crosses the shaft low, through both rewards; leaving shows the treasure.
        Enter("Level_03");
        Play(Lines("tap", "wait 1.8", "tap", "wait 0.3", "click ResumeLevelButton", "tap", "wait 0.4", "click ResumeLevelButton", "tap", "wait 0.2"));
        Assert.Equal(15, PremiumProfile.instance.premium1);
        Assert.True(PuzzleManager.instance.getPuzzle(1).IsComplete());
        string output = LastScreen(Play("key Escape", "click ResetLevelButton", "wait 1.5", "click LeaveLevelButton", "wait 2", "screen"));
        Assert.Contains("Screens=Treasure", output);
        Assert.Contains("TreasureCompletionRequirementText: \"2/2\"", output);

        Play("click CompleteTutorialButton", "click ConfirmPuzzleUnlockButton", "wait 0.5");
        Assert.True(PuzzleManager.instance.getPuzzle(1).IsRewardCollected());
        Assert.True(PuzzleManager.instance.getPuzzle(5).IsPuzzleTileFound(0));
    }

    [Fact]
    public void AllJelliesWinTheLumsTrophyAndAfterLevel3sThreeTrophiesItsJelliesInTimeWinTheCrown()
    {
        Enter("Level_01");
        Play(Lines(Climb));
        Assert.True(Level("Level_01").IsLevelTrophyCollected(2));
        Play("click LeaveLevelButton", "wait 2");

        Enter("Level_03");
        Play(Lines(Climb));
        Assert.True(StatisticsProfile.instance.specialTrophyUnlocked);
        Assert.False(Level("Level_03").IsLevelTrophyCollected(4));

        string output = LastScreen(Play(new[] { "click ResetLevelButton", "wait 1.5" }.Concat(Lines(Climb)).Concat(new[] { "screen" }).ToArray()));
        Assert.Equal(LevelState.Win, State);
        Assert.True(Level("Level_03").IsLevelTrophyCollected(4));
        Assert.Equal(1, TrophyManager.instance.getTotalCollectedTrophiesCount(ATrophy.TrophyClass.Special));
    }
}
