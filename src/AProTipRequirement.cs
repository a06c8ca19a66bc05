/*
 * Base for a condition that unlocks text tips: it waits for cloud storage and the manager, then
 * re-checks on each service change and reports success to ProTipManager.
 */
using System.Collections;
using TordeRel;

public abstract class AProTipRequirement : InitializationBehaviour
{
	private ProTipManager proTipManager;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitForServiceSync<TordeRel.CloudStorage.CloudStorage>();
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref proTipManager));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (isRequirementMet())
		{
			proTipManager.RequirementMet(this);
		}
	}

	public abstract bool isRequirementMet();
}
