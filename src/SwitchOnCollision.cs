/*
 * A switch whose state follows the character's contact with its child colliders. It first waits
 * for the colliders made by child IColliderCreator components to sync, then gives each child
 * Collider2D a CharacterCollisionTrigger that reports to Triggered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using GundalfProto;
using GundalfProtoLoader;

[SerializeWithLevel]
public class SwitchOnCollision : Switch{

	protected override IEnumerable AwakeEx() {
		yield return base.AwakeEx();


		IColliderCreator[] collCreators = 
			GetComponentsInChildren<IColliderCreator>(true);
		for (int i = 0; i < collCreators.Length; i++){
			yield return WaitForServiceSync ((SyncInitializationBehaviour)collCreators[i]);
		}
		

		foreach (Collider2D coll in GetComponentsInChildren<Collider2D>(true)){
			CharacterCollisionTrigger collTrigger = coll.gameObject.AddComponent<CharacterCollisionTrigger>();
			collTrigger.AddOnCharacterCollision(Triggered);
		}
	}

	void Triggered(bool collided) {
		if (IsSwitchPressable() && levelStateManager.State == LevelStateManager.LevelState.Playing) {
			// Each accepted call, whether on or off, counts as a press through
			// OnCharacterSwitched.
			switchSystem.SetSwitchStateManually (switchName, collided);
			if(OnCharacterSwitched!=null)OnCharacterSwitched();
		}
	}
}
