/*
 * Trophy won by finishing with few jumps: the target comes from the first parameter and is
 * compared with the level's jump count.
 */
using UnityEngine;

public class JumpsTrophy : ATrophy
{
	public int cnt;

	public JumpsTrophy(int id, float[] parameters)
		: base(id)
	{
		// Floored, so a parameter of 12.7 gives a limit of 12.
		cnt = Mathf.FloorToInt(parameters[0]);
	}

	public override string getCurrentTrophyValue(int idx = 0)
	{
		return LevelAnalytic.jumpAnalyticBinding.Data.JumpCount.ToString();
	}

	public override string getTrophyTarget(int idx = 0)
	{
		return cnt.ToString();
	}

	public override TrophyType getTrophyType()
	{
		return TrophyType.JUMPS;
	}

	protected sealed override bool IsTrophyConditionFulfilled(int idx)
	{
		// At most cnt jumps passes, e.g. with cnt 12, 12 jumps pass and 13 fail.
		return LevelAnalytic.jumpAnalyticBinding.Data.JumpCount <= cnt;
	}
}
