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

        output = Next("click TipsButton", "screen", "click SetAllTipsReadButton", "click BackToMapButton", "screen");
        Assert.Contains("SetTipText: \"Invite your friends and earn gems!\"", output);
        Assert.DoesNotContain("NewTips", output.Substring(output.LastIndexOf("== ")));
        Assert.False(tips().HasUnreadTips());

        // Once a puzzle is unlocked, and once the second level is won, their pro tips come as new tips.
        new Reward("PT_2_1").Collect(RewardManager.RewardContainerType.MapTreasure, GameTracker.ResourceLocation.RewardTarget);
        output = Next("wait 0.5", "click CloseRewardWindowButton", "screen");
        Assert.Contains("NewTips: \"new\"", output);
        Assert.Contains(tips().AllTips, t => t.lokaID == "LC_PuzzleKeyGameText" && !t.read);
        Assert.DoesNotContain(tips().AllTips, t => t.lokaID == "LC_TrophiesKeysTutorial");
        // The tips screen, shown before, lists the tip added since as new and the tip read as read.
        output = Next("click TipsButton", "screen");
        Assert.Matches("earn gems!\"\\s+TipIsNew\\s+Tip", output);
        Assert.Matches("Use your keys.*\"\\s+TipIsNew\\s+New: \"new\"", output);

        StatisticsProfile.instance.highestSucceededLevel = 2;
        Assert.Contains(tips().AllTips, t => t.lokaID == "LC_TrophiesKeysTutorial" && !t.read);
    }

    /// <summary>The seed picks the tip: a text tip, the next player level, or the puzzle of a character not yet unlocked.</summary>
    [Theory]
    [InlineData(14, "TextProTipLocalizedText: \"Invite your friends and earn gems!\"")]
    [InlineData(6, "XpLevelProTipText: \"Collect 50 jellies to reach player level 2!\"")]
    [InlineData(0, "CharacterProTipText: \"Find 6 more puzzle pieces to unlock Pip!\"")]
    public void AProTipShowsWhileALevelLoads(int seed, string tip)
    {
        Next("wait 2", "click Intro", "wait 1", "click CloseStoryButton", "wait 2", "click Level_01", "wait 1");
        Random.InitState(seed);
        string output = Next("click CanvasEnterLevelButton", "wait 0.3", "screen");
        Assert.StartsWith("== QuickLoadingScene", output.Substring(output.LastIndexOf("== ")));
        Assert.Contains(tip, output);
    }

    /// <summary>Each character the player starts without is a puzzle's reward, so its pro tip names the pieces to find.</summary>
    [Fact]
    public void EveryLockedCharactersProTipNamesItsMissingPuzzlePieces()
    {
        Next("wait 2", "click CloseStoryButton", "wait 2");
        Random.InitState(1);
        string output = string.Empty;
        for (int i = 0; i < 4; i++)
            output += Next("click Level_01", "wait 1", "click CanvasEnterLevelButton", "wait 0.3", "screen", "wait 2.5", "click LeaveLevelButton", "wait 0.3", "screen", "wait 2");

        Assert.DoesNotContain("CharacterProTipText: \"\"", output);
        foreach (var character in CharacterManager.instance.characters.FindAll(c => !c.IsUnlocked))
            Assert.Contains("pieces to unlock " + character.name + "!", output);
    }
}
