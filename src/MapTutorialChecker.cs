/*
 * Asks the tutorial manager to check tutorials whenever the layer state shows the map or mini-game
 * screen with the "Windows" layer empty. AwakeEx waits for the level buttons creator to sync if
 * loading has already finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TordeRel;
using Gundalf;

public class MapTutorialChecker : InitializationBehaviour
{
    private LayerManager layerManager;
    private LevelButtonsCreator lbc;
    private LoadingManager loadingManager;
    private TutorialManager tutorialManager;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll (base.AwakeEx (), GetService (ref layerManager), GetService(ref lbc), GetService(ref loadingManager),
                              GetService(ref tutorialManager));
        if (loadingManager.State == LoadingManager.LoadingState.Loaded)
            yield return WaitForServiceSync(lbc);
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();

		// Changes in other services do not trigger a check.
		if (HasChanged (layerManager))
		{
			if (layerManager.IsSet ("Screens", "Map") || layerManager.IsSet("Screens", "MiniGame"))
			{
				if (layerManager.IsSet ("Windows", string.Empty))
					tutorialManager.CheckTutorials ();
			}
		}
	}    
}
