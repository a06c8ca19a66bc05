/*
 * Hooks the character's squashing event once CharacterPhysics resolves and unhooks it on
 * destruction. The handler returns on a null list and takes no action otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class SquashKill : LevelStateListeningInitializationBehaviour {
	private CharacterPhysics charPhysics;

	protected override System.Collections.IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(), GetService(out charPhysics));

		charPhysics.OnCharacterSquashing += OnCharacterSquashing;
	}

	protected override void OnDestroyEx() {
		// Skipped if the object is destroyed before the service lookup finished, since nothing was
		// subscribed then.
		if (charPhysics != null) {
			charPhysics.OnCharacterSquashing -= OnCharacterSquashing;
		}
		base.OnDestroyEx ();
	}

	private void OnCharacterSquashing(List<SquashingVec> points) {
		if (points == null) {
			return;
		}
	}
}
