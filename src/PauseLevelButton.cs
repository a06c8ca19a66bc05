/*
 * Button that asks the level state manager to pause the level, once its services are gathered in
 * AwakeEx.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TordeRel;

public class PauseLevelButton : CSButton
{
	LevelStateManager levelStateManager;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService(ref levelStateManager)
		);
	}

	protected override void OnClicked()
	{
		levelStateManager.Pause();
	}
}
