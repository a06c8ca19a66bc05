/*
 * Base for level switches bound to one named switch in SwitchSystem. After fetching its services
 * it listens to that switch's state to set maySwitch, and it counts character presses down from
 * switchCountTillBreak. Subclasses invoke OnCharacterSwitched after each character press.
 * Checkpoints snapshot maySwitch and the count, and the resets restore them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using System;
using GundalfProto;
using GundalfProtoLoader;

[SerializeWithLevel]
public abstract class Switch : LevelStateListeningInitializationBehaviour {
	[SerializeFieldWithLevel(22)] public SwitchSystem.SwitchName switchName;
	[SerializeFieldWithLevel(2)] public bool allowCharacterSwitchOn = true;
	[SerializeFieldWithLevel(3)] public bool allowCharacterSwitchOff = true;
	[SerializeFieldWithLevel(4)] public int switchCountTillBreak = 0;
	protected bool maySwitch = true;
	bool maySwitchCP = true;
	protected int pressCountLeft = 0;
	int pressCountLeftCP = 0;

	public Action OnCharacterSwitched;

	protected SwitchSystem switchSystem;
	protected CharacterPhysics charPhysics;

	protected override IEnumerable AwakeEx() {
		pressCountLeft = switchCountTillBreak;

		yield return WaitAll(
			base.AwakeEx(),
			GetService<SwitchSystem>(ref switchSystem),
			GetService<CharacterPhysics>(ref charPhysics));

		// The count stops at zero: with switchCountTillBreak 2, two presses leave 0 and the switch
		// is broken, and later presses change nothing.
		OnCharacterSwitched += () => {if (pressCountLeft > 0) pressCountLeft--; 
			SetChanged();
		};
		
		
		// Registering calls OnSwitched at once with the current state, so maySwitch is set before
		// any press.
		switchSystem.RegisterOnSwitch(switchName, OnSwitched);
		LevelCheckpointHandler.OnCheckpointTriggered += LevelCheckpointHandler_OnCheckpointTriggered;
	}

	protected override void OnDestroyEx() {
		base.OnDestroyEx();
		LevelCheckpointHandler.OnCheckpointTriggered -= LevelCheckpointHandler_OnCheckpointTriggered;
	}

	protected virtual void LevelCheckpointHandler_OnCheckpointTriggered(int checkpointId) {
		maySwitchCP = maySwitch;
		pressCountLeftCP = pressCountLeft;
	}

	public override void OnLevelReset() {
		base.OnLevelReset();

		pressCountLeft = switchCountTillBreak;
		SetChanged();
	}

	public override void OnLevelResetFromCheckpoint() {	
		maySwitch = maySwitchCP;
		pressCountLeft = pressCountLeftCP;
		SetChanged();
	}

	protected void OnSwitched(bool on) {
		// When the switch is on, it is pressable only if switching off is allowed; when it is off,
		// only if switching on is allowed.
		maySwitch = (on && allowCharacterSwitchOff) || (!on && allowCharacterSwitchOn);
		SetChanged();
	}

	public bool IsSwitchBroken() {
		// A limit of 0 never breaks, because the first test fails.
		return switchCountTillBreak>0 && pressCountLeft == 0;
	}

	public bool IsSwitchPressable() {
		return maySwitch && !IsSwitchBroken();
	}

}
