/*
 * Starts a level's animations when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TordeRel;
using UnityEngine.EventSystems;

public class StartLevelButton : CSButton
{
	LevelStateManager levelStateManager;
	LevelCheckpointHandler levelCheckpointHandler;
	LevelRetries levelRetries;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll
			(
				base.AwakeEx (),
				GetService (ref levelStateManager),
				GetService (ref levelCheckpointHandler),
				GetService (ref levelRetries)
			);
	}
	protected override void OnClicked ()
	{
		StartLevelCheckCosts ();
	}

	public void StartLevelCheckCosts()
	{
		// Retries are refilled and the cost is paid only when both no retries are left and there
		// is enough energy. The animations start in every case.
		if (levelRetries.RetriesLeft <= 0 && levelCheckpointHandler.HasEnoughEnergyToReset ()) 
		{
			levelRetries.ResetRetries();
			levelCheckpointHandler.PayLevelCosts();
		}

		levelStateManager.StartAnimations();
	}


}
