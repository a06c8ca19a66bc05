using Xunit;

public class CheatGuiTests : GameTest
{
    [Fact]
    public void InATestersBuildThePanelShowsTheProfileAndRunsItsCheats()
    {
        Scenes.TesterBuild = true;
        try
        {
            string output = Play("wait 1", "click CheatGuiButton", "click Profile", "screen");
            Assert.Contains("GUI Toggle [ ]: unlimitedCheckpointsShopPackageBought", output);

            output = Play("click ToggleUnlimitedCheckPoint", "screen");

            Assert.Contains("GUI Toggle [x]: unlimitedCheckpointsShopPackageBought", output);
            Assert.True(Profile.instance.unlimitedCheckpointsShopPackageBought);
        }
        finally
        {
            Scenes.TesterBuild = false;
        }
    }

    [Fact]
    public void InAPlayersBuildThereIsNoPanel()
    {
        string output = Play("wait 1", "click CheatGuiButton", "screen");

        Assert.DoesNotContain("CheatGuiButton [button]", output);
        Assert.DoesNotContain("GUI Button: Close", output);
    }
}
