/*
 * Shows this object only while its bound target is unlocked, and rechecks only when that binding
 * reports a change.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class isTargetUnlockedVisibility : Visibility
{
	private IBinding<TargetInfo> binding;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
			GetService(ref binding));
	}

	protected override void OnServiceChanged()
	{
		if (HasChanged(binding))
			SetVisible(binding.Data.IsTargetUnlocked());
	}
}
