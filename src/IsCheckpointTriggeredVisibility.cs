/*
 * Shows or hides its object according to whether the checkpoint handler reports the bound energy
 * barrier's checkpoint as triggered.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class IsCheckpointTriggeredVisibility : Visibility {
	#region DependencyServices
	private LevelCheckpointHandler levelCheckpointHandler;
	private IBinding<EnergyBarrier> energyBarrier;
	#endregion

	protected override IEnumerable AwakeEx() {
		// Waits for the handler to be alive before both services are fetched.
		yield return WaitAll(base.AwakeEx(), WaitForServiceAlive<LevelCheckpointHandler>());
		yield return WaitAll(GetService(ref levelCheckpointHandler), GetService(ref energyBarrier));
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();

		if (HasChanged(levelCheckpointHandler) && energyBarrier.Data != null) {
			SetVisible(levelCheckpointHandler.IsCheckpointTriggered(energyBarrier.Data));
		}
	}
}
