using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TordeRel;
using UnityEngine.EventSystems;

public class StartLevelButton : CSButton
{
	LevelStateManager levelStateManager;
	LevelCheckpointHandler levelEnergyHandler;
	LevelRetries levelRetries;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll
			(
				base.AwakeEx (),
				GetService (ref levelStateManager),
				GetService (ref levelEnergyHandler),
				GetService (ref levelRetries)
			);
	}
	protected override void OnClicked ()
	{
		StartLevelCheckCosts ();
	}

	public void StartLevelCheckCosts()
	{
		// Retries are refilled and energy is paid only when retries are used up and energy
		// suffices. Otherwise the level still starts.
		if (levelRetries.RetriesLeft <= 0 && levelEnergyHandler.HasEnoughEnergyToReset ()) 
		{
			levelRetries.ResetRetries();
			levelEnergyHandler.PayLevelCosts();
		}

		levelStateManager.StartAnimations();
	}


}
