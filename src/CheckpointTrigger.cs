/*
 * Records a checkpoint when the character enters this trigger during play, handing the energy
 * barrier to the checkpoint handler and playing a sound.
 */
using UnityEngine;
using System.Collections;

public class CheckpointTrigger : LevelStateListeningInitializationBehaviour {
	private CharacterPhysics charPhysics;
	private EnergyBarrier energyBarrier;
	private LevelCheckpointHandler levelCheckpointHandler;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(), GetService(out charPhysics), GetService(out energyBarrier), GetService(out levelCheckpointHandler));
	}

	private void OnTriggerEnter2D(Collider2D coll) {
		// Any other collider, and every non-playing state, is ignored, so no checkpoint fires
		// after the level ends.
		if (levelStateManager.State == LevelStateManager.LevelState.Playing && coll == charPhysics.characterCollider) {
			levelCheckpointHandler.TriggeredCheckpoint(energyBarrier);
			AudioController.Play("checkpoint_pass");
		}
	}
}
