/*
 * Button that resumes the level from the paused, reward or tutorial states, and otherwise restores
 * the Windows layer from its stack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TordeRel;

public class ResumeLevelButton : CSButton
{
	LevelStateManager levelStateManager;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			TryGetService(ref levelStateManager, null, false)
		);
	}

	protected override void OnClicked()
	{
		if (levelStateManager == null) return;
		switch (levelStateManager.State)
		{
			case LevelStateManager.LevelState.Pause:
			case LevelStateManager.LevelState.Reward:
			case LevelStateManager.LevelState.Tutorial:
				levelStateManager.TapToStartWithoutRetryCost();
				break;
			default:
				SingletonInitializationBehaviour<LayerManager>.instance.SetFromStack("Windows");
				break;
		}
	}
}
