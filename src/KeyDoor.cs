/*
 * A door that opens with a named inventory key. Holding the key turns its colliders into triggers,
 * and a character entering them then opens the door and uses up the key. Its state returns to
 * startState on level resets, and to a snapshot taken whenever a checkpoint fires on checkpoint
 * resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using JetBrains.Annotations;
using UnityEngine;

[SerializeWithLevel]
public class KeyDoor : LevelStateListeningInitializationBehaviour {
	public enum DoorState {
		CLOSED,
		KEYININVENTORY,
		OPEN
	}

	#region LevelData
	[SerializeFieldWithLevel(0)] public string doorKeyName = "<Enter_Key_Name_Here>";
	[SerializeFieldWithLevel(1)] public DoorState startState = DoorState.CLOSED;
	#endregion

	private DoorState _curDoorState;
	public DoorState CurDoorState {
		get {
			return _curDoorState;
		}
		private set {
			// Setting the same state does nothing, so the sound and SetChanged fire only on real
			// changes. A CLOSED startState matches the default field value and leaves the
			// colliders untouched.
			if (value == _curDoorState) {
				return;
			}
			_curDoorState = value;

			switch (value) {
				case DoorState.CLOSED:
					this.colliders.ForEach(x => x.isTrigger = false);
					this.colliders.ForEach(x => x.enabled = true);
					break;
				case DoorState.KEYININVENTORY:
					this.colliders.ForEach(x => x.isTrigger = true);
					this.colliders.ForEach(x => x.enabled = true);
					break;
				case DoorState.OPEN:
					this.colliders.ForEach(x => x.enabled = false);
					AudioController.Play("unlock_door", this.transform);
					break;
			}
			SetChanged();
		}
	}

	#region DependencyServices
	private Inventory inventory;
	#endregion

	private List<Collider2D> colliders;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(), GetService(ref inventory));

		IColliderCreator[] collCreators = this.GetComponentsInChildren<IColliderCreator>(true);
		// The colliders from every collider creator must exist before they are collected below.
		foreach (int i in Enumerable.Range(0, collCreators.Length)) {
			//wait until CollisionCreator is also initialized.
			yield return WaitForServiceSync((SyncInitializationBehaviour)collCreators[i]);
		}
		this.colliders = this.GetComponentsInChildren<Collider2D>(true).ToList();
		this.colliders.ForEach(x => x.gameObject.AddComponent<CharacterCollisionTrigger>().AddOnCharacterTrigger((entered) => {
			// The state goes to OPEN before the key is used. Since OnServiceChanged acts only on
			// CLOSED or KEYININVENTORY, losing the key keeps an open door open.
			if (entered && this.inventory.hasItem(this.doorKeyName)) {
				this.CurDoorState = DoorState.OPEN;
				this.inventory.itemUsed(this.doorKeyName);
			}
		}));

		this.CurDoorState = startState;

		LevelCheckpointHandler.OnCheckpointTriggered += LevelCheckpointHandler_OnCheckpointTriggered;
	}

	protected override void OnDestroyEx() {
		base.OnDestroyEx();
		// The event is static, so the handler must be removed when the door is destroyed.
		LevelCheckpointHandler.OnCheckpointTriggered -= LevelCheckpointHandler_OnCheckpointTriggered;
	}

	DoorState curDoorStateCP;
	void LevelCheckpointHandler_OnCheckpointTriggered(int checkpointId) {
		// Until a checkpoint fires, this stays CLOSED, the enum default.
		this.curDoorStateCP = this._curDoorState;
	}

	public override void OnLevelReset() {
		this.CurDoorState = startState;
	}

	public override void OnLevelResetFromCheckpoint() {
		this.CurDoorState = curDoorStateCP;
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();

		if (HasChanged(inventory)) {
			if (this.CurDoorState == DoorState.CLOSED && this.inventory.hasItem(this.doorKeyName)) {
				this.CurDoorState = DoorState.KEYININVENTORY;
			}
			if (this.CurDoorState == DoorState.KEYININVENTORY && !this.inventory.hasItem(this.doorKeyName)) {
				this.CurDoorState = DoorState.CLOSED;
			}
		}
	}
}
