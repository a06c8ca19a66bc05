/*
 * Checks that a tutorial appears when its screen's checker asks for it. Once completed, it does
 * not show again, and the completion survives a restart.
 */
using Xunit;

public class TutorialTests : DomainTest
{
    [Fact]
    public void EachTutorialShowsOnceWhereItsCheckerCallsItAndIsRememberedWhenCompleted()
    {
        string output = Next("wait 1", "click CloseStoryButton", "click CharacterButton", "screen");
        // The character screen is opened for the first time here, so its checker starts the
        // CharScreen tutorial.
        Assert.Equal("CharScreen", TutorialManager.instance.tutorial);
        Assert.Contains("TutorialText: \"Choose the character you want to jump with.", output);

        output = Next("click CompleteTutorialButton", "click BackToMapButton", "click CharacterButton", "screen");
        // Completed, CharScreen stays hidden when the screen is opened again.
        Assert.DoesNotContain("TutorialText", output);
        Assert.True(TutorialManager.instance.IsCompleted("CharScreen"));

        // The map's checker asks for the trophies tutorial once the first level is won.
        StatisticsProfile.instance.highestSucceededLevel = 1;
        output = Next("click BackToMapButton", "screen");
        Assert.Contains("TutorialText: \"Win trophies in the levels", output);

        Next("click CompleteTutorialButton");
        // The restart checks that the completed TrophiesKeys tutorial is stored and not shown
        // again.
        Restart();
        output = Next("wait 1", "click CharacterButton", "click BackToMapButton", "screen");
        Assert.DoesNotContain("TutorialText", output);
        Assert.True(TutorialManager.instance.IsCompleted("TrophiesKeys"));
    }
}
