/*
 * Tests of puzzle tiles and treasures. Collect grants a tile reward as a map treasure, and the
 * tests then follow the reward window, the treasure screen, hints bought with coins, completion
 * with its character reward, and the map marker after a restart on the treasure screen.
 */
using Xunit;

public class PuzzleTests : DomainTest
{
    private static PuzzleTreasure Puzzle(int id)
    {
        return PuzzleManager.instance.getPuzzle(id);
    }

    private static void Collect(string rewardId)
    {
        // Collects right away with MapTreasure as container and RewardTarget as source, passing no
        // requirement.
        new Reward(rewardId).Collect(RewardManager.RewardContainerType.MapTreasure, GameTracker.ResourceLocation.RewardTarget);
    }

    [Fact]
    public void OnARestartOnTheTreasureScreenTheMapMarkerMovesToItsNodeOnceTheMapShows()
    {
        Play("wait 1", "click CloseStoryButton");
        // These two tiles complete puzzle 1, and the start after the restart shows the treasure
        // screen.
        Collect("PT_1_1");
        Collect("PT_1_2");
        Play("wait 0.5", "click CloseRewardWindowButton", "wait 0.5", "click CloseRewardWindowButton", "wait 0.5");
        Restart();
        string output = Next("wait 3", "screen");
        Assert.Contains("Screens=Treasure", output);
        // No inactive-object message may appear during the restored start.
        Assert.DoesNotContain("is inactive", output);

        Play("click ConfirmPuzzleUnlockButton", "wait 0.5", "click CloseRewardWindowButton", "click BackToMapButton", "wait 8");
        var marker = UnityEngine.Object.FindObjectOfType<BlazeMapMover>().GetComponent<UnityEngine.RectTransform>();
        // After an 8 s wait the marker must sit within 1 unit of the canvas position of the first
        // unread story or barrier after the selected target.
        var node = LevelPackages.instance.GetFirstUnreadStoryOrBarrierAfterTarget(TargetManager.instance.SelectedTarget);
        Assert.True(UnityEngine.Vector2.Distance(UnityEngine.Object.FindObjectOfType<LevelButtonsCreator>().getCanvasPositionOfTargetNode(node), marker.anchoredPosition) < 1f);
    }

    [Fact]
    public void APuzzleTileRewardFindsItsTileAndOpensTheTreasures()
    {
        string output = Next("wait 1", "click CloseStoryButton", "screen");
        // Before any tile is found the map has no treasure button.
        Assert.DoesNotContain("TreasureButton", output);

        Collect("PT_1_2");
        output = Next("wait 0.5", "screen");

        // PT_1_2 finds tile 1, not tile 0: the last number in the reward id is one more than the
        // tile index.
        Assert.True(Puzzle(1).IsPuzzleTileFound(1));
        Assert.False(Puzzle(1).IsPuzzleTileFound(0));
        Assert.Contains("RewardHeaderText: \"Puzzle piece\"", output);
        Assert.Contains("RewardTextSetter: \"Puzzle 1\"", output);

        output = Next("click CloseRewardWindowButton", "click TreasureButton", "screen");
        Assert.Contains("Screens=Treasure", output);
        Assert.Contains("TreasureIdText: \"Treasure 1\"", output);
        // One of puzzle 1's two tiles is found.
        Assert.Contains("TreasureCompletionRequirementText: \"1/2\"", output);
    }

    [Fact]
    public void TheTreasureScreenTakesNoPuzzleSelected()
    {
        Play("wait 1", "click CloseStoryButton");
        Collect("PT_1_1");
        Play("wait 0.5", "click CloseRewardWindowButton", "click TreasureButton");

        int from = Output.Length;
        // Clearing the selection while the treasure screen is open must not throw. Only text
        // produced after this point is searched.
        TreasureManager.instance.SelectedTreasure = null;
        string output = Play("wait 0.2", "screen").Substring(from);
        Assert.Contains("Screens=Treasure", output);
        Assert.DoesNotContain("NullReferenceException", output);
    }

    [Fact]
    public void TileIdsCountFromZeroAndEachTileKnowsWhereItIsWon()
    {
        Play("wait 1");

        // PT_5_2 gives tile 1. Puzzle 5's tiles run from 0 to 5, and 6 has no info.
        Assert.Equal(1, ((PuzzleTileRewardConfigEntry)new Reward("PT_5_2").config).tileId);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, System.Array.ConvertAll(Puzzle(5).tiles, t => t.tileId));
        Assert.Null(Puzzle(5).GetPuzzleTileInfo(6));
        // Stored locations keep their placeholders, such as {Level} 2 and {MiniGame}.
        Assert.Equal("{Level} 2", Puzzle(1).GetPuzzleTileInfo(0).tileLocation);
        Assert.Equal("{Level} 3", Puzzle(1).GetPuzzleTileInfo(1).tileLocation);
        Assert.Equal("{MiniGame}", Puzzle(2).GetPuzzleTileInfo(1).tileLocation);
    }

    [Fact]
    public void AHintBoughtWithCoinsNamesWhereATileLiesAndWithoutEnoughCoinsTheShopOpens()
    {
        Play("wait 1");
        Collect("PT_1_2");
        string output = Next("wait 0.5", "click CloseRewardWindowButton", "click TreasureButton", "click 1", "screen");
        // A hint costs 20, so a new profile's 10 coins fall short: the shop opens and no hint is
        // unlocked.
        Assert.Contains("HintCostText: \"20\"", output);

        output = Next("click UnlockRandomPuzzleTileHint", "screen");
        Assert.Contains("Windows=CoinsShop", output);
        Assert.False(Puzzle(1).IsTileHintUnlocked(0));

        // 10 + 15 = 25 covers the cost of 20 and leaves 5.
        PremiumProfile.instance.IncreasePremium(15, GameTracker.ResourceLocation.CheatGuiSource);
        output = Next("key Escape", "click UnlockRandomPuzzleTileHint", "wait 0.2", "screen");

        // Tile 1 is found, so the only hint to buy is tile 0's: it is won in level 2.
        Assert.True(Puzzle(1).IsTileHintUnlocked(0));
        // The shown hint has {Level} filled in as Level 2.
        Assert.Contains("PuzzleHintTextSetter: \"Level 2\"", output);
        Assert.Contains("Found: \"found\"", output);
        Assert.Contains("CurPremiumText: \"5\"", output);
        // With no hint left to buy, the button is gone.
        Assert.DoesNotContain("UnlockRandomPuzzleTileHint [button]", output);
    }

    [Fact]
    public void ACompletePuzzlesTreasureIsConfirmedAndItsRewardGranted()
    {
        Play("wait 1");
        Collect("PT_1_1");
        Play("wait 0.5", "click CloseRewardWindowButton");
        Collect("PT_1_2");
        string output = Next("wait 0.5", "click CloseRewardWindowButton", "click TreasureButton", "click CompleteTutorialButton", "screen");
        Assert.True(Puzzle(1).IsComplete());
        Assert.Contains("TreasureCompletionRequirementText: \"2/2\"", output);
        // A complete puzzle's reward is not collected until its unlock is confirmed.
        Assert.False(Puzzle(1).IsRewardCollected());

        output = Next("click ConfirmPuzzleUnlockButton", "wait 0.5", "screen");

        Assert.True(Puzzle(1).unlockConfirmed);
        Assert.True(Puzzle(1).IsRewardCollected());
        Assert.True(CharacterManager.instance.GetCharacter(2).IsUnlocked);
        // Confirming unlocks character 2, named Rocky in the reward window.
        Assert.Contains("RewardTextSetter: \"Rocky\"", output);
        Assert.Contains("RewardCollected: \"reward collected\"", output);
    }
}
