/*
 * Checks the start-up path. The launch shows the Loader scene with empty loading text.
 * LoadingTextAnimation adds dots after "Loading" over time, padding with spaces so the dots and
 * spaces take three characters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.StandIn;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheStartShowsTheLoaderSceneAndQuits()
    {
        string output = Play("screen", "quit");

        Assert.Contains("== Loader", output);
        Assert.Contains("LoadingText: \"\"", output);
    }

    [Fact]
    public void TheLoadingTextAddsADotEveryThirdOfASecondUpToThree()
    {
        Text text = null;
        Load(() =>
        {
            text = Scenes.Add<Text>("LoadingText");
            text.gameObject.AddComponent<LoadingTextAnimation>();
        });

        Player.Run(0.7f);
        Assert.Equal("Loading\n.. ", text.text);
        Player.Run(0.6f);
        // After further time the dot count starts over rather than growing past three.
        Assert.Equal("Loading\n.  ", text.text);
    }
}
