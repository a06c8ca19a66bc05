using UnityEngine;
using TordeRel;
using GundalfProto;
using GundalfProtoLoader;


[SerializeWithLevel]
public class SwitchOverlay : Switch{
	

	
	public void OnTriggerEnter2D(Collider2D coll) {
		// Enter reuses the stay logic so the overlay responds on the first frame of contact.
		OnTriggerStay2D (coll);
	}

	public void OnTriggerStay2D(Collider2D coll) {
		// The switch is set only while it is off, so standing on it counts as one press, not one
		// per frame.
		if (IsSwitchPressable() && coll==charPhysics.characterCollider && levelStateManager.State == LevelStateManager.LevelState.Playing && !switchSystem.IsSwitchOn(switchName)) {
			switchSystem.SetSwitchStateManually(switchName, true);
			if(OnCharacterSwitched!=null)OnCharacterSwitched();
		}
	}
	
	public void OnTriggerExit2D(Collider2D coll) {
		// Leaving ends the stand that entering counted as one press: it counts none, and releases
		// the switch even when that press was the last one.
		if (maySwitch && coll==charPhysics.characterCollider && levelStateManager.State == LevelStateManager.LevelState.Playing) {
			switchSystem.SetSwitchStateManually(switchName, false);
		}
	}
}
