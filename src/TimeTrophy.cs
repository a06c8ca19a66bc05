/*
 * Trophy won by finishing the level within a time limit, shown and compared in milliseconds.
 */
using UnityEngine;

public class TimeTrophy : ATrophy
{
	public int timeInMs;

	public TimeTrophy(int id, float[] parameters)
		: base(id)
	{
		// Seconds become milliseconds, e.g. 45.25 gives 45250.
		timeInMs = Mathf.RoundToInt(parameters[0] * 1000f);
	}

	public override string getCurrentTrophyValue(int idx = 0)
	{
		return StringFormatFunctions.getTimeStringForce0Values(LevelAnalytic.timeAnalyticBinding.Data.TimeThisRoundMS, 5, true, true, true, true, true, true);
	}

	public override string getTrophyTarget(int idx = 0)
	{
		return StringFormatFunctions.getTimeStringForce0Values(timeInMs, 5, true, true, true, true, true, true);
	}

	public override TrophyType getTrophyType()
	{
		return TrophyType.TIME;
	}

	protected sealed override bool IsTrophyConditionFulfilled(int idx)
	{
		// Dividing by 10 compares hundredths, so 45259 ms against 45250 gives 4525 <= 4525 and
		// passes.
		return LevelAnalytic.timeAnalyticBinding.Data.TimeThisRoundMS / 10 <= timeInMs / 10;
	}
}
