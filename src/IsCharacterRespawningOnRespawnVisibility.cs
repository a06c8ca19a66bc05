/*
 * Shows this object while the level is Unloaded, or while a checkpoint restart is running and the
 * last triggered respawnable checkpoint is this object's EnergyBarrier. It is re-evaluated only
 * when the level state manager changes.
 */
using TordeRel;

public class IsCharacterRespawningOnRespawnVisibility : Visibility 
{

	private EnergyBarrier respawn;
	private LevelCheckpointHandler checkpointHandler;
	private LevelStateManager levelStateManager;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(),GetService(ref respawn),
			GetService(ref checkpointHandler),
			GetService(ref levelStateManager)
			);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		if(HasChanged(levelStateManager))
		{
			SetVisible(levelStateManager.State == LevelStateManager.LevelState.Unloaded ||
				(checkpointHandler.restartingFromCheckpoint && (LevelCheckpointHandler.lastTriggeredRespawnableCheckpoint == respawn)));
		}
	}
}
