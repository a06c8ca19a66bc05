/*
 * Starts the timers when the named switch turns on. When it turns off, the AsLongAs run types
 * reset, stop or reverse them.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;
using UnityEngine.Events;

[SerializeWithLevel]
public class StartAnimationTimerOnSwitch : ExternalAnimationTimerController {

	#region LevelData
	[SerializeFieldWithLevel(1)] public SwitchSystem.SwitchName switchName;
	#endregion
	#region DependencyServices
	private SwitchSystem switchSystem;
	#endregion

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(), GetService(ref switchSystem));
		this.switchSystem.RegisterOnSwitch(switchName, OnSwitchTriggered);
	}

	void OnSwitchTriggered(bool on) {
		if (on) {
			this.StartAnimations();
		}
		else {
			switch (controlType) {
				case RunType.AsLongAsOnResetOnEnd:
					this.ResetAnimations();
					break;
				case RunType.AsLongAsOnLeaveOnEnd:
					this.StopAnimations();
					break;
				case RunType.AsLongAsOnReverseOnEnd:
					this.ReverseAnimations();
					break;
			}
		}
	}

	override protected void ResetAnimations() {
		base.ResetAnimations();
		// With OnceAndResetOnEndOfAnim, the base Update's end-of-animation reset lands here, so
		// the animation starts again each time it ends while the switch stays on.
		if (this.controlType == RunType.OnceAndResetOnEndOfAnim) {
			if (this.switchSystem.IsSwitchOn(this.switchName)) {
				this.StartAnimations();
			}
		}
	}
}
