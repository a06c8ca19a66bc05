/*
 * A lever the character flips by entering its trigger while playing, but only if the character
 * moves inside a cone around the lever's side axis. That axis is up rotated by -90° when the
 * switch is on XOR leftIsOff, and by +90° otherwise. Gizmos draw the cone's two edges.
 */
using UnityEngine;
using TordeRel;
using System;
using System.Linq;

using GundalfProto;
using GundalfProtoLoader;


[SerializeWithLevel]
public class SwitchLever : Switch {
	[SerializeFieldWithLevel(11)] public bool leftIsOff = false;

	[SerializeFieldWithLevel(10)] public float collisionConeRadius = 180;

	public void OnTriggerEnter2D(Collider2D coll) {

		// The ^ binds tighter than ?:, so the condition is (on ^ leftIsOff).
		float dotA = Vector3.Dot(charPhysics.RigidBody2D.velocity.normalized, switchSystem.IsSwitchOn(switchName) ^ leftIsOff ? Quaternion.Euler(0, 0, -90) * transform.up : Quaternion.Euler(0, 0, 90) * transform.up);
		// The velocity must lie within half the cone angle of that axis; with the default of 180
		// the angle must be under 90°. A still character gives a zero normalized velocity, so the
		// dot is 0 and the angle is 90°, and the lever does not flip.
		bool inCone = Mathf.Acos(dotA) * Mathf.Rad2Deg < collisionConeRadius / 2;
		if (IsSwitchPressable() && inCone && coll == charPhysics.characterCollider && levelStateManager.State == LevelStateManager.LevelState.Playing) {
			switchSystem.TriggerSwitch(switchName);
			if(OnCharacterSwitched!=null)OnCharacterSwitched();
			AudioController.Play("button_on", transform);

			if(switchSystem.IsSwitchOn(switchName))
				AudioController.Play("power_up", transform);
			else
				AudioController.Play("power_down", transform);

			if(!IsSwitchPressable())
				AudioController.Play("short_circuit", transform);
		}
	}
	
	private void OnDrawGizmos(){
		if (Application.isPlaying) {
			Gizmos.DrawLine (transform.position, transform.position + (switchSystem.IsSwitchOn (switchName) ^ leftIsOff ? Quaternion.Euler (0, 0, -90 - collisionConeRadius / 2) * transform.up : Quaternion.Euler (0, 0, 90 - collisionConeRadius / 2) * transform.up));
			Gizmos.DrawLine (transform.position, transform.position + (switchSystem.IsSwitchOn (switchName) ^ leftIsOff ? Quaternion.Euler (0, 0, -90 + collisionConeRadius / 2) * transform.up : Quaternion.Euler (0, 0, 90 + collisionConeRadius / 2) * transform.up));
		}
		else{
			// Outside play mode the edges follow the start state, which is on when the name
			// contains "ON", as RuntimeSwitch sets it.
			Gizmos.DrawLine (transform.position, transform.position + (switchName.ToString().Contains("ON") ^ leftIsOff ? Quaternion.Euler (0, 0, -90 - collisionConeRadius / 2) * transform.up : Quaternion.Euler (0, 0, 90 - collisionConeRadius / 2) * transform.up));
			Gizmos.DrawLine (transform.position, transform.position + (switchName.ToString().Contains("ON") ^ leftIsOff ? Quaternion.Euler (0, 0, -90 + collisionConeRadius / 2) * transform.up : Quaternion.Euler (0, 0, 90 + collisionConeRadius / 2) * transform.up));
		}
	}
}
