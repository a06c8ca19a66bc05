/*
 * Bridges scenes: after fetching its services and waiting one frame, it loads the level from the
 * main menu state, or the main menu from the level state, once the fader's fade-in completes.
 */
using TordeRel;
using System.Collections;
using UnityEngine;


public class QuickLoadingScene : InitializationBehaviour
{
    private SceneState sceneState;
    private SceneFader sceneFader;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),
                             GetService(ref sceneState),
                             GetService(ref sceneFader));

        yield return null;

        sceneFader.RegisterOnFadeInComplete(loadNextLevel);
    }

    private void loadNextLevel()
    {
		// Any other state loads nothing.
		if(sceneState.state == SceneState.State.MainMenu)
		{
            sceneFader.LoadScene("Level", false);
		}
		else if(sceneState.state == SceneState.State.Level)
		{
			sceneFader.LoadScene("MainMenu", false);
		}
    }
}
