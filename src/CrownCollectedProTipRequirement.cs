/*
 * Condition met once the statistics profile records at least one special trophy, re-checked
 * whenever a watched service changes.
 */
using System.Collections;
using TordeRel;

public class CrownCollectedProTipRequirement : AProTipRequirement
{
	private StatisticsProfile statisticsProfile;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref statisticsProfile));
	}

	public override bool isRequirementMet()
	{
		return statisticsProfile.specialTrophies > 0;
	}
}
