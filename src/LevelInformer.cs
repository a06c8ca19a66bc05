/*
 * Forwards level-state events (finish, reset, death and checkpoint reset) to the selected level's
 * data, which comes from the binding service.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

public class LevelInformer : LevelStateListeningInitializationBehaviour
{
	/// <summary>
	/// Set once in AwakeEx; each override reads its Data at call time.
	/// </summary>
	private IBinding<LevelTargetInfo> selectedLevelBinding;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(), 
			GetService(ref selectedLevelBinding)
		);
	}

	public override void OnCharacterReachesFinish()
	{
		base.OnCharacterReachesFinish();

		selectedLevelBinding.Data.SetDone();
	}

	public override void OnLevelReset()
	{
		base.OnLevelReset();

		selectedLevelBinding.Data.OnLevelReset();
	}

	public override void OnCharacterDies()
	{
		base.OnCharacterDies();

		selectedLevelBinding.Data.OnCharacterDies();
	}

	public override void OnLevelResetFromCheckpoint()
	{
		// Unlike the other overrides, this one does not call the base method first.
		selectedLevelBinding.Data.OnLevelResetFromCheckpoint();
	}
}
