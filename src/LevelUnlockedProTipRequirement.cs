/*
 * Condition on the player's highest succeeded level, with optional inclusive bounds; -1 leaves a
 * bound unset, and with both unset it is always met.
 */
using System.Collections;
using TordeRel;

public class LevelUnlockedProTipRequirement : AProTipRequirement
{
	public int minLevel = -1;
	public int maxLevel = -1;
	private StatisticsProfile statisticsProfile;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref statisticsProfile));
	}

	public override bool isRequirementMet()
	{
		// Example: with min 3 and max 6, adjusted levels 3 through 6 pass, while 2 and 7 fail.
		if (minLevel != -1)
		{
			if (maxLevel != -1)
			{
				return MinAndMaxLevel();
			}
			return MinLevel();
		}
		if (maxLevel != -1)
		{
			return MaxLevel();
		}
		return true;
	}

	private bool MinLevel()
	{
		return getHighestSucceededLevel() >= minLevel;
	}

	private bool MaxLevel()
	{
		return getHighestSucceededLevel() <= maxLevel;
	}

	private bool MinAndMaxLevel()
	{
		int highestSucceededLevel = getHighestSucceededLevel();
		if (highestSucceededLevel < minLevel)
		{
			return false;
		}
		if (highestSucceededLevel > maxLevel)
		{
			return false;
		}
		return true;
	}

	private int getHighestSucceededLevel()
	{
		// Adds one to the stored value before any comparison, so a stored 4 is compared as 5 and
		// meets minLevel 5.
		return statisticsProfile.highestSucceededLevel + 1;
	}
}
