/*
 * Checks that SceneState raises StateChanged only when the value differs and keeps the state it
 * left in previousState.
 */
using UnityEngine;
using Xunit;

public class SceneStateTests : GameTest
{
    [Fact]
    public void AChangeIsReportedOnceWithWhereTheSceneCameFrom()
    {
        var sceneState = new GameObject("SceneState").AddComponent<SceneState>();
        var reported = new System.Collections.Generic.List<SceneState.State>();
        sceneState.StateChanged += reported.Add;

        sceneState.state = SceneState.State.MainMenu;
        // Repeating MainMenu tests the duplicate case: an equal assignment must add nothing to the
        // list.
        sceneState.state = SceneState.State.MainMenu;
        sceneState.state = SceneState.State.Level;

        Assert.Equal(new[] { SceneState.State.MainMenu, SceneState.State.Level }, reported);
        Assert.Equal(SceneState.State.MainMenu, sceneState.previousState);
    }
}
