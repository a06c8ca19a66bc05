/*
 * Holds one RuntimeSwitch per SwitchName, created the first time any method asks for that name,
 * and forwards checkpoint, level reset and checkpoint reset events to every entry. RuntimeSwitch
 * keeps the on/off state, notifies listeners only when it changes, and keeps a checkpoint copy. A
 * switch starts on when its name contains "ON" (ON1–ON10, ION1–ION3) and off otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using System;
using System.Linq;
using GundalfProto;
using GundalfProtoLoader;




public class SwitchSystem: LevelStateListeningInitializationBehaviour {

	public enum SwitchName{
		OFF1,
		OFF2,
		OFF3,
		OFF4,
		OFF5,
		OFF6,
		OFF7,
		OFF8,
		OFF9,
		OFF10,
		ON1,
		ON2,
		ON3,
		ON4,
		ON5,
		ON6,
		ON7,
		ON8,
		ON9,
		ON10,
		IOFF1,
		IOFF2,
		IOFF3,
		ION1,
		ION2,
		ION3,
		HIERARCHY
	}

	public List<RuntimeSwitch> switches = new List<RuntimeSwitch>();

	protected override IEnumerable AwakeEx() {

		LevelCheckpointHandler.OnCheckpointTriggered += LevelCheckpointHandler_OnCheckpointTriggered;

		// This method is not an iterator, so the subscription happens as soon as it is called,
		// before the base sequence runs.
		return base.AwakeEx();
	}

	protected override void OnDestroyEx() {
		base.OnDestroyEx();
		LevelCheckpointHandler.OnCheckpointTriggered -= LevelCheckpointHandler_OnCheckpointTriggered;
	}

	void LevelCheckpointHandler_OnCheckpointTriggered(int checkpointId){
		for (int i = 0; i < switches.Count; i++) {
			switches[i].CheckpointTriggered();
		}
	}

	public override void OnLevelReset() {
		for (int i = 0; i < switches.Count; i++) {
			switches[i].LevelReset();
		}
		base.OnLevelReset ();
	}

	public override void OnLevelResetFromCheckpoint(){
		for (int i = 0; i < switches.Count; i++) {
			switches[i].LevelResetFromCheckpoint();
		}
	}

	private void RegisterSwitch(SwitchName sw) {
		if (sw == SwitchName.HIERARCHY) {
			Debug.LogError ("You are trying to directly register the hierarchySwitch which is not allowed. this is only a placeholder to get overwritten by another switchName!");
			return;
		}

		// A linear scan that never adds a duplicate, so First later finds exactly one entry.
		if (!switches.Exists (x => x.switchName == sw)) {
			switches.Add (new RuntimeSwitch (sw));
		}
	}

	private RuntimeSwitch GetSwitch(SwitchName sw) {
		RegisterSwitch (sw);
		// For HIERARCHY, RegisterSwitch adds nothing, so First throws InvalidOperationException.
		return switches.First (x => x.switchName == sw);
	}

	public bool IsSwitchOn(SwitchName sw) {
		return GetSwitch (sw).State;
	}

	public void TriggerSwitch(SwitchName sw) {
		GetSwitch (sw).Trigger ();
	}

	public void SetSwitchStateManually(SwitchName sw, bool state) {
		GetSwitch (sw).State = state;
	}

	public void RegisterOnSwitch(SwitchName sw, Action<bool> onSwitch) {
		GetSwitch (sw).RegisterOnSwitchTriggered (onSwitch);
	}

	public void UnRegisterOnSwitch(SwitchName sw, Action<bool> onSwitch) {
		GetSwitch (sw).UnRegisterOnSwitchTriggered (onSwitch);
	}
}


[Serializable]
public class RuntimeSwitch
{
	public SwitchSystem.SwitchName switchName;

	public RuntimeSwitch(SwitchSystem.SwitchName switchName){
		this.switchName = switchName;
		State = switchName.ToString ().Contains ("ON");
	}

	[SerializeField] bool _state;
	bool _stateCP;

	event Action<bool> OnTrigger;

	[SerializeField] public bool State { get { 
			return _state;
		} set { 
			// Equal assignments return early, so listeners hear only real changes; Trigger always
			// flips the state and so always notifies.
			if(_state == value)return;
			_state = value;
			if (OnTrigger != null)
				OnTrigger (_state);
		}
	}

	public void Trigger(){
		State = !State;
	}

	public void RegisterOnSwitchTriggered(Action<bool> OnTriggered){
		OnTrigger += OnTriggered;
		// The new handler runs at once with the current state, so each listener starts in sync.
		OnTriggered (State);
	}

	public void UnRegisterOnSwitchTriggered(Action<bool> OnTriggered){
		OnTrigger -= OnTriggered;
	}

	public void LevelReset(){
		// Listeners are notified only if the state differed from the start state.
		State = switchName.ToString ().Contains ("ON");
	}

	public void CheckpointTriggered(){
		_stateCP = _state;
	}

	public void LevelResetFromCheckpoint(){
		// Before any checkpoint, _stateCP is false, so this turns the switch off.
		State = _stateCP;
	}
}
