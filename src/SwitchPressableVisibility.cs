/*
 * Shows its target while the Switch service reports the switch pressable. Visibility is set once
 * after awake, then updated on service changes only when that switch has changed.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class SwitchPressableVisibility : Visibility
{
	Switch hierachySwitch;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out hierachySwitch));

		SetVisible(hierachySwitch.IsSwitchPressable());
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		if (HasChanged(hierachySwitch))
		{
			SetVisible(hierachySwitch.IsSwitchPressable());
		}
	}
}
