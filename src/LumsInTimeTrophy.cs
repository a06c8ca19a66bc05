/*
 * Two-goal trophy: collect enough lums (counted as jellies) within a time limit. Index 0 is the
 * lums goal and index 1 is the time goal, both for the displayed values and for the checks.
 */
using UnityEngine;

public class LumsInTimeTrophy : ATrophy
{
	public float lums;

	public int timeInMs;

	public LumsInTimeTrophy(int id, float[] parameters)
		: base(id)
	{
		lums = Mathf.FloorToInt(parameters[0]);
		// Seconds become milliseconds, e.g. 2.5 gives 2500.
		timeInMs = Mathf.RoundToInt(parameters[1] * 1000f);
	}

	public override string getCurrentTrophyValue(int idx = 0)
	{
		switch (idx)
		{
		case 0:
			return LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount().ToString();
		case 1:
			// Current and target times use the same formatting, so the two strings can be compared
			// side by side.
			return StringFormatFunctions.getTimeStringForce0Values(LevelAnalytic.timeAnalyticBinding.Data.TimeThisRoundMS, 5, true, true, true, true, true, true);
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
			return StringFormatFunctions.getTimeStringForce0Values(timeInMs, 5, true, true, true, true, true, true);
		default:
			return string.Empty;
		}
	}

	public override TrophyType getTrophyType()
	{
		return TrophyType.LUMSINTIME;
	}

	protected sealed override bool IsTrophyConditionFulfilled(int idx = -1)
	{
		switch (idx)
		{
		case 0:
			return LumsGoalReached();
		case 1:
			return TimeGoalReached();
		default:
			// Any other index, including the default -1, requires both goals.
			return TimeGoalReached() && LumsGoalReached();
		}
	}

	private bool LumsGoalReached()
	{
		return LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount() >= ((lums == -1f) ? LevelAnalytic.jellyAnalyticBinding.Data.JelliesInLevel : lums);
	}

	private bool TimeGoalReached()
	{
		// Integer division compares in hundredths of a second, so a run of 12349 ms against a
		// 12340 ms target gives 1234 <= 1234 and still passes.
		return LevelAnalytic.timeAnalyticBinding.Data.TimeThisRoundMS / 10 <= timeInMs / 10;
	}
}
