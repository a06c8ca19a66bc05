/*
 * Checks the very first start. The Intro story window opens by itself. Closing it marks Intro done
 * and shown as read, then selects and unlocks Level_01 as the next target.
 */
using Xunit;

public class StoryTests : DomainTest
{
    [Fact]
    public void TheFirstStartShowsTheFirstStoryByItselfAndClosingItMarksItReadAndSelectsTheNextTarget()
    {
        string output = Next("wait 1", "screen");

        Assert.Contains("Windows=StoryWindow", output);
        Assert.Contains("LevelInfoSetter: \"Intro\"", output);
        Assert.Contains("Intro(Clone)", output);
        Assert.Same(Domain.Target("Intro"), StoryManager.instance.story);

        output = Next("click CloseStoryButton", "wait 1", "screen");

        Assert.Contains("Windows=,", output);
        Assert.True(Domain.Target("Intro").IsTargetDone());
        Assert.Contains("Done: \"read\"", output);
        Assert.Same(Domain.Target("Level_01"), TargetManager.instance.SelectedTarget);
        Assert.True(Domain.Target("Level_01").IsTargetUnlocked());
    }
}
