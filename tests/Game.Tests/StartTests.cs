using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheLoadingScreenAnimatesItsDotsUntilQuit()
    {
        string output = Play("screen", "wait 0.7", "screen", "wait 0.6", "screen", "quit");

        Assert.Contains("== Loader", output);
        Assert.Contains("LoadingText: \"\"", output);
        Assert.Contains("LoadingText: \"Loading\\n.. \"", output);
        Assert.Contains("LoadingText: \"Loading\\n.  \"", output);
    }
}
