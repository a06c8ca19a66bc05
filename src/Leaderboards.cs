/*
 * Provides a score adjustment for leaderboards; the service hook only defers to the base class.
 */
using TordeRel;
using UnityEngine;

public class Leaderboards : InitializationBehaviour
{
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
	}

	public static long AdjustScore(long score)
	{
		if (score < 10000)
		{
			return score;
		}
		// Scores of 10000 and above keep their hundreds, and the last two digits become the first
		// two decimals of sqrt(score/100). For example, 12345 becomes 12300, sqrt(123) is about
		// 11.09, and the result is 12309.
		var roundedScore = score / 100 * 100;
		var fractionDigits = (long) (Mathf.Sqrt(roundedScore / 100f) % 1f * 100f);
		
		return roundedScore + fractionDigits;
	}
}
