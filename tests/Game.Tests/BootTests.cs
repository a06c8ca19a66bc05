/*
 * Launches the game, runs a short command script (a wait, a click on CloseStoryButton, the screen
 * command and quit) and checks in its text output and in the scene that the main menu is up, its
 * layers are as expected and the loader object is gone.
 */
using TordeRel;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void TheLoaderBringsUpTheMainMenuAndTheServicesOfSceneZeroStay()
    {
        Launch();
        // Taken before the script runs, so Assert.Same shows the manager found afterwards is this
        // same object rather than a new one.
        var loadingManager = Object.FindObjectOfType<LoadingManager>();

        string output = Play("wait 1", "click CloseStoryButton", "screen", "quit");

        Assert.Contains("== MainMenu", output);
        Assert.Contains("LoadingManager [Loaded]", output);
        Assert.Contains("LayerManager [layers: Screens=Map, Windows=, LoadingScreen=]", output);
        Assert.Same(loadingManager, Object.FindObjectOfType<LoadingManager>());
        Assert.Null(Object.FindObjectOfType<MainMenuLoader>());
        Assert.Equal(SceneState.State.MainMenu, Object.FindObjectOfType<SceneState>().state);
    }
}
