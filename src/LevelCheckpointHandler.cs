using System;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

/// <summary>
/// Every level has checkpoints. Each checkpoint activates the next. After death that takes part in a level,
/// the player can directly start playing from the last checkpoint.
/// </summary>
public class LevelCheckpointHandler : LevelStateListeningInitializationBehaviour {
	/// <summary>
	/// These are static, so they are shared by all instances and last beyond this object until
	/// OnLevelReset clears them.
	/// </summary>
	public static bool checkpointUsed = false;

	public static EnergyBarrier lastTriggeredRespawnableCheckpoint;
	public static event Action<int> OnCheckpointTriggered;

	// Services
	EnergyManager energyManager;
	private IBinding<LevelTargetInfo> levelInfoBinding;

	public bool restartingFromCheckpoint {
		get;
		private set;
	}
	
	protected override System.Collections.IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(),
			GetService(out energyManager),
			GetService(out levelInfoBinding));
	}
	/* Checkpoint utils */
	public bool HasEnoughEnergyToReset() {
		return energyManager.HasEnergy(levelInfoBinding.Data.GetFullEnergyCostsToStart());
	}
	public void PayLevelCosts() {
		energyManager.UseEnergy(levelInfoBinding.Data.GetFullEnergyCostsToStart(), false, GameTracker.ResourceLocation.LevelStart);
	}

	/// <summary>
	/// A checkpoint is enabled when a preceeding checkpoint is triggered.
	/// </summary>
	public bool IsBarrierEnabled(EnergyBarrier barrier) {
		// Nothing is enabled once the special trophy is unlocked. Otherwise, with none triggered
		// only id 1 is enabled; after id 3, ids 3 and 4 are.
		return !levelInfoBinding.Data.IsSpecialTrophyUnlocked() &&
		(lastTriggeredRespawnableCheckpoint == null ?
			barrier.id == 1 :
			barrier.id == lastTriggeredRespawnableCheckpoint.id || barrier.id == lastTriggeredRespawnableCheckpoint.id + 1);
	}

	/// <summary>
	/// A checkpoint is marked as triggered if at least one of the checkpoints is triggered (and it is equal or a preceeding checkpoint).
	/// </summary>
	public bool IsCheckpointTriggered(EnergyBarrier barrier) {
		// After id 3 is triggered, ids 1 to 3 count as triggered.
		return lastTriggeredRespawnableCheckpoint == null ? false : barrier.id <= lastTriggeredRespawnableCheckpoint.id;
	}

	public void TriggeredCheckpoint(EnergyBarrier barrier) {
		// Handlers run before the field is updated, so during the event they still see the
		// previous checkpoint.
		if (OnCheckpointTriggered != null) {
			OnCheckpointTriggered(barrier.id);
		}
		lastTriggeredRespawnableCheckpoint = barrier;
		LevelAnalytic.PassCheckpoint(barrier.id);
		
		barrier.SetChanged();
		SetChanged();
	}

	/* Level state events */
	public override void OnLevelReset() {
		restartingFromCheckpoint = false;
		checkpointUsed = false;

		lastTriggeredRespawnableCheckpoint = null;

		SetChanged();
	}
	
	/// <summary>
	/// The last triggered checkpoint is kept so the respawn starts from it.
	/// </summary>
	public override void OnLevelResetFromCheckpoint() {
		restartingFromCheckpoint = true;
		checkpointUsed = true;
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		if (HasChanged(energyManager))
			SetChanged();
		// The flag stays set only until play resumes.
		if (HasChanged(levelStateManager) && levelStateManager.State == LevelStateManager.LevelState.Playing) {
			restartingFromCheckpoint = false;
			SetChanged();
		}
	}
}
