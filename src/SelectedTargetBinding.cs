/*
 * Exposes the target manager's current selection as binding data. It signals a change only when
 * the manager reports one.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class SelectedTargetBinding : Binding<TargetInfo>
{
	private TargetManager manager;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
			GetService(ref manager));
	}

	protected override TargetInfo GetData()
	{
		return manager.SelectedTarget;
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		if (HasChanged(manager))
			SetChanged();
	}
}
