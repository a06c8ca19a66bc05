/*
 * A switch the character toggles by entering its trigger while the level is playing, with sounds
 * for the press, the new state and breaking. When OnTime is set, FixedUpdate turns an on switch
 * off after that much play time, and checkpoints save the timer as well.
 */
using UnityEngine;
using TordeRel;
using GundalfProto;
using GundalfProtoLoader;

[SerializeWithLevel]
public class SwitchButton : Switch{

	[SerializeFieldWithLevel(10)] public float OnTime = -1;
	float curTime = 0;
	float curTimeCP = 0;

	public void OnTriggerEnter2D(Collider2D coll) {
		if (IsSwitchPressable() && coll==charPhysics.characterCollider && levelStateManager.State == LevelStateManager.LevelState.Playing) {
			switchSystem.TriggerSwitch(switchName);
			AudioController.Play("button_on", transform);
			// Invoked before the short-circuit test so that this press's decrement is already
			// counted.
			if(OnCharacterSwitched!=null)OnCharacterSwitched();

			if(switchSystem.IsSwitchOn(switchName))
				AudioController.Play("power_up", transform);
			else
				AudioController.Play("power_down", transform);

			if(!IsSwitchPressable())
				AudioController.Play("short_circuit", transform);
		}
	}

	void FixedUpdate(){
		// The default OnTime of -1 disables the timer.
		if (OnTime > -1 && switchSystem.IsSwitchOn(switchName) && levelStateManager.State == LevelStateManager.LevelState.Playing) {
			curTime += Time.fixedDeltaTime;
			// The test is strictly greater: with OnTime 2 and a 0.02 step it takes more than 100
			// steps.
			if (curTime > OnTime) {
				curTime = 0;
				switchSystem.SetSwitchStateManually(switchName, false);
			}
		}
	}

	public override void OnLevelReset () {
		base.OnLevelReset ();
		curTime = 0;
	}

	protected override void LevelCheckpointHandler_OnCheckpointTriggered (int checkpointId)
	{
		base.LevelCheckpointHandler_OnCheckpointTriggered (checkpointId);
		curTimeCP = curTime;
	}

	public override void OnLevelResetFromCheckpoint ()
	{
		base.OnLevelResetFromCheckpoint ();
		curTime = curTimeCP;
	}
}
