/*
 * Tests of reward delivery. Collect grants a reward under a collection requirement, and the tests
 * check when each requirement lets the reward through, how pending rewards wait in the profile's
 * ungathered list, and that they outlive a restart.
 */
using System.Linq;
using TordeRel;
using Xunit;
using Requirement = SerializedUngatheredReward.CollectionRequirementType;

public class RewardTests : DomainTest
{
    private static void Collect(string rewardId, Requirement requirement)
    {
        // Like the puzzle tests' Collect, but with the requirement that decides when the reward is
        // granted.
        new Reward(rewardId).Collect(RewardManager.RewardContainerType.MapTreasure, GameTracker.ResourceLocation.RewardTarget, requirement);
    }

    [Fact]
    public void AMapRewardWaitsUngatheredOffTheMapAndIsGrantedAndShownBackOnIt()
    {
        // TipsButton takes the screen off the map before the reward arrives.
        Play("wait 1", "click CloseStoryButton", "click TipsButton");

        Collect("KEY_3", Requirement.LayerMap);
        string output = Next("wait 0.5", "screen");
        Assert.Contains("CurKeysCountText: \"0\"", output);
        // The keys wait in the ungathered list until the map returns.
        Assert.Single(Profile.instance.serializedProfile.ungatheredRewards);

        output = Next("click BackToMapButton", "wait 0.5", "screen");

        Assert.Contains("CurKeysCountText: \"3\"", output);
        Assert.Contains("Windows=RewardWindow", output);
        Assert.Contains("RewardHeaderText: \"Keys\"", output);
        Assert.Contains("RewardTextSetter: \"3\"", output);
        Assert.Empty(Profile.instance.serializedProfile.ungatheredRewards);
    }

    [Fact]
    public void AnInstantRewardIsGrantedAtOnceAMainMenuRewardWaitsForTheTutorialToClose()
    {
        Play("wait 1", "click TipsButton");
        TutorialManager.instance.ShowTutorial("TrophiesKeys", "LC_TrophiesKeysTutorial");

        // The instant reward lands at once, taking coins from 10 to 15. The main-menu reward waits
        // while the tutorial shown above stays open.
        Collect("PREMIUM_5", Requirement.Instant);
        Collect("JELLIES_25", Requirement.SceneMainMenu);
        string output = Next("wait 0.5", "screen");
        Assert.Contains("CurPremiumText: \"15\"", output);
        Assert.Contains("RewardHeaderText: \"Gems\"", output);
        Assert.Equal(0, PlayerLevelManager.instance.GetCollectedJelliesThisLevel());

        output = Next("click CloseRewardWindowButton", "click CompleteTutorialButton", "wait 0.5", "screen");
        Assert.Equal(25, PlayerLevelManager.instance.GetCollectedJelliesThisLevel());
        // The 25 jellies arrive only once the tutorial is completed.
        Assert.Contains("RewardHeaderText: \"Lums\"", output);
    }

    [Fact]
    public void EveryRequirementTypeTheCodePassesMakesARequirementAndAPendingRewardOutlivesARestart()
    {
        Play("wait 1");
        LayerManager.instance.Set("Windows", "RewardWindow");
        foreach (var requirement in new[] { Requirement.None, Requirement.GameTracker, Requirement.ALL_LEVELS, Requirement.ContainerOpening, Requirement.LayerMap })
            Collect("PREMIUM_1", requirement);

        var kinds = RewardProfile.instance.GetComponents<RewardCollectionRequirement>().Select(r => r.GetType().Name).ToList();
        // None, GameTracker and ALL_LEVELS each become an instant requirement, ContainerOpening
        // becomes the main-menu one, and LayerMap gets its own type.
        Assert.Equal(new[] { "InstantRewardRequirement", "InstantRewardRequirement", "InstantRewardRequirement", "SceneMainMenuRewardRequirement", "LayerMapRewardRequirement" }, kinds);

        // Restored in the menu, they come one after the other, each in the reward window.
        Restart();
        Play("wait 1");
        for (int i = 0; i < 5; i++)
            Play("wait 0.2", "click CloseRewardWindowButton");

        // Five PREMIUM_1 rewards on a new profile's 10 coins give 15, with nothing left pending.
        Assert.Equal(15, PremiumProfile.instance.premium1);
        Assert.Empty(Profile.instance.serializedProfile.ungatheredRewards);
    }

    [Fact]
    public void ALevelRewardIdNotInTheLevelsRewardsBindsNoReward()
    {
        Play("wait 1");

        // Level_01 holds the reward with id 1 only.
        Assert.NotNull(Domain.Level("Level_01").GetRewardBinding(1));
        // An id the level does not hold gives null rather than a binding.
        Assert.Null(Domain.Level("Level_01").GetRewardBinding(2));
    }
}
