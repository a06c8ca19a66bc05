/*
 * Restores the rotation recorded after initialization whenever the level resets.
 */
using System.Collections;
using TordeRel;
using UnityEngine;
using UnityEngine.Events;

public class ResetDoor : LevelStateListeningInitializationBehaviour {
	public Vector3 rot;

	override protected IEnumerable AwakeEx() {
		yield return base.AwakeEx();
		// Replaces any rot set in the inspector.
		rot = this.transform.rotation.eulerAngles;
	}

	public override void OnLevelReset() {
		base.transform.rotation = Quaternion.Euler(rot);
	}
}
