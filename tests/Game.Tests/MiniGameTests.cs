/*
 * Tests of the chest minigame and its reward table. The first test works the chest screen through
 * clicks with a fixed seed and follows keys, play count, the scripted third reward and its
 * tutorial. The second draws 400 rewards straight from MiniGameManager to check frequencies and
 * caps. The third opens the cheat panel in a tester build and checks every puzzle-tile row of the
 * probability table against the puzzle data.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class MiniGameTests : DomainTest
{
    [Fact]
    public void OpeningAChestCostsAKeyAnOpenChestCannotBeOpenedAgainAndTheThirdOpeningGivesTheScriptedReward()
    {
        Play("wait 1");
        // Seeding makes the draws in this run repeatable.
        UnityEngine.Random.InitState(1);
        // Three keys pay for three openings: 3 becomes 2 after the first and 0 after the third.
        KeysProfile.instance.IncreaseKeys(3, GameTracker.ResourceLocation.CheatGuiSource);

        // OpenChest1 is clicked twice, but only one opening is counted, so the play count is 1 and
        // two keys remain.
        string output = Next("click MiniGameButton", "click OpenChest1", "wait 0.5", "click OpenChest1", "screen");
        Assert.Contains("CurKeysCountText: \"2\"", output);
        Assert.Contains("ChestOpened", output);
        Assert.DoesNotContain("Error:", output);
        Assert.Equal(1, MiniGameProfile.instance.GetPlayCount());

        output = Next("click CloseRewardWindowButton", "click OpenChest2", "wait 0.3", "click CloseRewardWindowButton", "click OpenChest3", "wait 0.5", "screen");
        // The third opening brings the scripted reward, tile 2 of puzzle 5.
        Assert.True(PuzzleManager.instance.getPuzzle(5).IsPuzzleTileFound(2));
        Assert.Contains("RewardTextSetter: \"Puzzle 5\"", output);
        Assert.Contains("CurKeysCountText: \"0\"", output);

        // The first tile of the minigame character's puzzle brings its tutorial once the window is closed.
        output = Next("click CloseRewardWindowButton", "wait 0.2", "screen");
        Assert.Equal("TUT_FIRSTTILEMINIGAMECHAR", TutorialManager.instance.tutorial);
        Assert.Contains("TutorialText: \"Use your keys in the mini game", output);

        // Without a key a chest stays shut.
        Next("click CompleteTutorialButton", "wait 1.5", "click OpenChest1", "wait 0.5");
        // Without a key the click changes nothing: still three plays, no keys, and no pending
        // reward or requirement left behind.
        Assert.Equal(3, MiniGameProfile.instance.GetPlayCount());
        Assert.Equal(0, KeysProfile.instance.keys);
        Assert.Empty(Profile.instance.serializedProfile.ungatheredRewards);
        Assert.Empty(RewardProfile.instance.GetComponents<RewardCollectionRequirement>());
    }

    [Fact]
    public void RandomRewardsFollowTheTablesProbabilitiesAndACappedRewardComesAtMostItsCap()
    {
        Play("wait 1");
        // Seed 7 fixes all 400 draws, so the exact counts and the ranges below hold on every run.
        UnityEngine.Random.InitState(7);

        var counts = new Dictionary<string, int>();
        for (int i = 0; i < 400; i++)
        {
            string id = MiniGameManager.instance.CollectRandomReward().rewardId;
            // Counts each reward id, starting at 1 on the first time it appears.
            counts[id] = counts.TryGetValue(id, out int n) ? n + 1 : 1;
        }

        // Uncapped, CHAR_3 (2 %) and PT_2_2 (3 %) would come about 8 and 12 times in 400 plays.
        Assert.Equal(1, counts["CHAR_3"]);
        Assert.Equal(1, counts["PT_2_2"]);
        Assert.Equal(1, counts["PT_5_3"]);
        Assert.InRange(counts["JELLIES_25"], 155, 210);
        Assert.InRange(counts["KEY_1"], 60, 100);
        Assert.Equal(400, MiniGameProfile.instance.GetPlayCount());
        // The cap is kept in the profile's per-reward collected count, which reads 1 for CHAR_3.
        Assert.Equal(1, MiniGameProfile.instance.GetRewardCollectedCount("CHAR_3"));
    }

    /// <summary>The panel's minigame lines name the table's rewards; each row is a reward, a tile one of a puzzle.</summary>
    [Fact]
    public void TheCheatPanelShowsEachMinigameRewardsProbabilityAndEveryRowIsARealReward()
    {
        // The tester flag is on only around Launch, and the cheat panel still opens after the flag
        // is cleared.
        Scenes.TesterBuild = true;
        Launch();
        Scenes.TesterBuild = false;
        string output = Next("wait 1", "click CheatGuiButton", "click MiniGameManager", "screen");
        Assert.DoesNotContain("(error)", output);
        Assert.Contains("PT_5_6Gathered: got: 0\t prob: 1%", output);

        foreach (var row in Configuration.instance.miniGameRewardProbabilityList)
        {
            // Rows whose reward is not a puzzle tile are skipped. Each tile row must name a tile
            // that its puzzle can describe.
            var tile = new Reward(row.data.reward).config as PuzzleTileRewardConfigEntry;
            if (tile != null)
                Assert.NotNull(PuzzleManager.instance.getPuzzle(tile.puzzleId).GetPuzzleTileInfo(tile.tileId));
        }
        // The whole output is searched for errors, not just the last screen.
        Assert.DoesNotContain("Error:", Output);
    }
}
