/*
 * Selects the configured first story as the current target when the map screen is shown and that
 * story's level is not done yet. AwakeEx waits for its services and looks the story up by name,
 * and OnServiceChanged then reacts to later layer changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Gundalf;
using TordeRel;

using LoadingState = LoadingManager.LoadingState;

public class FirstStoryAutoStarter : InitializationBehaviour
{
    public string firstStoryName;

	private TargetManager targetManager;
	private TargetProfile targetProfile;
	private LayerManager layerManager;
    private LevelButtonsCreator lbc;
    private LoadingManager loadingManager;
    
    private StoryTargetInfo story;
	
	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll (base.AwakeEx (), GetService (ref targetManager), GetService (ref targetProfile), GetService (ref layerManager),
                              GetService(ref lbc), GetService(ref loadingManager));
        // If loading has already finished, it first waits for the level buttons creator to sync
        // before the lookup below.
        if (loadingManager.State == LoadingState.Loaded)
            yield return WaitForServiceSync(lbc);

        // If the found object is not a StoryTargetInfo, story stays null and OnServiceChanged
        // never selects anything.
        story = lbc.GetTargetObjectByTargetName(firstStoryName) as StoryTargetInfo;
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();

		if (HasChanged (layerManager) && story != null)
		{
			if (layerManager.IsSet("Screens", "Map") && !targetProfile.IsLevelDone(story))
			{
				targetManager.SetSelectedTarget (story, true);
				StoryManager.instance.story = story;
			}
		}
	}
}
