/*
 * Shows or hides its object according to whether the checkpoint handler reports the bound energy
 * barrier as enabled.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class IsCheckpointEnabledVisibility : Visibility {
	#region DependencyServices
	private LevelCheckpointHandler levelCheckpointHandler;
	private IBinding<EnergyBarrier> energyBarrier;
	#endregion

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(), WaitForServiceAlive<LevelCheckpointHandler>());
		yield return WaitAll(GetService(ref levelCheckpointHandler), GetService(ref energyBarrier));
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();

		// Reacts only to handler changes, and does nothing while the barrier binding has no data.
		if (HasChanged(levelCheckpointHandler) && energyBarrier.Data != null) {
			SetVisible(levelCheckpointHandler.IsBarrierEnabled(energyBarrier.Data));
		}
	}
}
