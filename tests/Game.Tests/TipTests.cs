using TordeRel;
using UnityEngine;
using Xunit;

public class TipTests : DomainTest
{
    [Fact]
    public void NewTipsAreUnreadUntilMarkedReadAndProTipsComeWhenTheirRequirementHolds()
    {
        var tips = Object.FindObjectOfType<TipManager>;
        string output = Next("wait 1", "screen");
        Assert.Contains("NewTips: \"new\"", output);
        Assert.True(tips().HasUnreadTips());

        output = Next("click TipsButton", "click SetAllTipsReadButton", "click BackToMapButton", "screen");
        Assert.DoesNotContain("NewTips", output);
        Assert.False(tips().HasUnreadTips());

        // Once a puzzle is unlocked, and once the second level is won, their pro tips come as new tips.
        new Reward("PT_2_1").Collect(RewardManager.RewardContainerType.MapTreasure, GameTracker.ResourceLocation.RewardTarget);
        output = Next("wait 0.5", "click CloseRewardWindowButton", "screen");
        Assert.Contains("NewTips: \"new\"", output);
        Assert.Contains(tips().AllTips, t => t.lokaID == "LC_PuzzleKeyGameText" && !t.read);
        Assert.DoesNotContain(tips().AllTips, t => t.lokaID == "LC_TrophiesKeysTutorial");

        StatisticsProfile.instance.highestSucceededLevel = 2;
        Assert.Contains(tips().AllTips, t => t.lokaID == "LC_TrophiesKeysTutorial" && !t.read);
    }
}
