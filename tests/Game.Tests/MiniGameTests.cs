using System.Collections.Generic;
using System.Linq;
using Xunit;

public class MiniGameTests : DomainTest
{
    [Fact]
    public void OpeningAChestCostsAKeyAnOpenChestCannotBeOpenedAgainAndTheThirdOpeningGivesTheScriptedReward()
    {
        Play("wait 1");
        UnityEngine.Random.InitState(1);
        KeysProfile.instance.IncreaseKeys(3, GameTracker.ResourceLocation.CheatGuiSource);

        string output = Next("click MiniGameButton", "click OpenChest1", "wait 0.5", "click OpenChest1", "screen");
        Assert.Contains("CurKeysCountText: \"2\"", output);
        Assert.Contains("ChestOpened", output);
        Assert.DoesNotContain("Error:", output);
        Assert.Equal(1, MiniGameProfile.instance.GetPlayCount());

        output = Next("click CloseRewardWindowButton", "click OpenChest2", "wait 0.3", "click CloseRewardWindowButton", "click OpenChest3", "wait 0.5", "screen");
        Assert.True(PuzzleManager.instance.getPuzzle(5).IsPuzzleTileFound(2));
        Assert.Contains("RewardTextSetter: \"Puzzle 5\"", output);
        Assert.Contains("CurKeysCountText: \"0\"", output);

        // Without a key a chest stays shut.
        Next("click CloseRewardWindowButton", "wait 1.5", "click OpenChest1", "wait 0.5");
        Assert.Equal(3, MiniGameProfile.instance.GetPlayCount());
        Assert.Equal(0, KeysProfile.instance.keys);
        Assert.Empty(Profile.instance.serializedProfile.ungatheredRewards);
        Assert.Empty(RewardProfile.instance.GetComponents<RewardCollectionRequirement>());
    }

    [Fact]
    public void RandomRewardsFollowTheTablesProbabilitiesAndACappedRewardComesAtMostItsCap()
    {
        Play("wait 1");
        UnityEngine.Random.InitState(7);

        var counts = new Dictionary<string, int>();
        for (int i = 0; i < 400; i++)
        {
            string id = MiniGameManager.instance.CollectRandomReward().rewardId;
            counts[id] = counts.TryGetValue(id, out int n) ? n + 1 : 1;
        }

        // Uncapped, CHAR_3 (2 %) and PT_2_2 (3 %) would come about 8 and 12 times in 400 plays.
        Assert.Equal(1, counts["CHAR_3"]);
        Assert.Equal(1, counts["PT_2_2"]);
        Assert.Equal(1, counts["PT_5_3"]);
        Assert.InRange(counts["JELLIES_25"], 140, 190);
        Assert.InRange(counts["KEY_1"], 60, 100);
        Assert.Equal(400, MiniGameProfile.instance.GetPlayCount());
        Assert.Equal(1, MiniGameProfile.instance.GetRewardCollectedCount("CHAR_3"));
    }
}
