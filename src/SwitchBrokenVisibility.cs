/*
 * Shows its target while the Switch service reports the switch broken. Visibility is set once
 * after awake, then updated on service changes only when that switch has changed.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class SwitchBrokenVisibility : Visibility
{
	private Switch hierachySwitch;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out hierachySwitch));

		SetVisible(hierachySwitch.IsSwitchBroken());
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
	
		if (HasChanged(hierachySwitch))
		{
			SetVisible(hierachySwitch.IsSwitchBroken());
		}
	}
}
