/*
 * Trophy won by collecting at least a given number of lums, read from the level's jelly count.
 */
using UnityEngine;

public class LumsTrophy : ATrophy
{
	public int lums;

	public LumsTrophy(int id, float[] parameters)
		: base(id)
	{
		lums = Mathf.FloorToInt(parameters[0]);
	}

	public override string getCurrentTrophyValue(int idx = 0)
	{
		return LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount().ToString();
	}

	public override string getTrophyTarget(int idx = 0)
	{
		return lums.ToString();
	}

	public override TrophyType getTrophyType()
	{
		return TrophyType.LUMS;
	}

	protected sealed override bool IsTrophyConditionFulfilled(int idx)
	{
		// A target of -1 stands for all jellies in the level; otherwise, for example, a target of
		// 30 is met at 30 or more jellies.
		return LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount() >= ((lums == -1) ? LevelAnalytic.jellyAnalyticBinding.Data.JelliesInLevel : lums);
	}
}
