/*
 * Two-goal trophy: collect enough lums (counted as jellies) while using at most a given number of
 * jumps. Index 0 selects the lums goal and index 1 the jumps goal in every accessor.
 */
using UnityEngine;

public class LumsInJumpsTrophy : ATrophy
{
	public float lums;

	public int jumps;

	public LumsInJumpsTrophy(int id, float[] parameters)
		: base(id)
	{
		lums = Mathf.FloorToInt(parameters[0]);
		// The cast truncates, so 7.9 gives 7.
		jumps = (int)parameters[1];
	}

	public override string getCurrentTrophyValue(int idx = 0)
	{
		switch (idx)
		{
		case 0:
			return LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount().ToString();
		case 1:
			return LevelAnalytic.jumpAnalyticBinding.Data.JumpCount.ToString();
		default:
			return string.Empty;
		}
	}

	public override string getTrophyTarget(int idx = 0)
	{
		switch (idx)
		{
		case 0:
			return lums.ToString();
		case 1:
			return jumps.ToString();
		default:
			return string.Empty;
		}
	}

	public override TrophyType getTrophyType()
	{
		return TrophyType.LUMSINJUMPS;
	}

	/// <summary>
	/// Any index other than 0 or 1, including the default -1, requires both goals.
	/// </summary>
	protected sealed override bool IsTrophyConditionFulfilled(int idx = -1)
	{
		switch (idx)
		{
		case 0:
			return LumsGoalReached();
		case 1:
			return JumpsGoalReached();
		default:
			return JumpsGoalReached() && LumsGoalReached();
		}
	}

	private bool LumsGoalReached()
	{
		// A lums target of -1 means every jelly in the level must be collected.
		return LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount() >= ((lums == -1f) ? LevelAnalytic.jellyAnalyticBinding.Data.JelliesInLevel : lums);
	}

	private bool JumpsGoalReached()
	{
		return LevelAnalytic.jumpAnalyticBinding.Data.JumpCount <= jumps;
	}
}
