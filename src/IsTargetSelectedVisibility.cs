/*
 * Shows this object only while the selected target has the same map id as the target this object
 * is bound to.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class IsTargetSelectedVisibility : Visibility
{
	private IBinding<TargetInfo> targetRootBinding;
	private SelectedTargetBinding selectedTargetBinding;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
			GetService(ref targetRootBinding),
			GetService(ref selectedTargetBinding));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// When nothing is selected, the object is hidden.
		SetVisible(selectedTargetBinding.Data != null && selectedTargetBinding.Data.assignedIdAtMap == targetRootBinding.Data.assignedIdAtMap);
	}
}
