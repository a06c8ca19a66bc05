/*
 * Map target for a barrier that stores a trophy cost at construction and reports itself as
 * BARRIER. It holds no trophies of its own, so its collected trophy count is always zero.
 */
using System;

public class BarrierTargetInfo : TargetInfo
{
	[NonSerialized]
	public int trophyCost;

    public BarrierTargetInfo(PackageInfo packageInfo, string name, TargetInfo[] preLevels, string pathName, float pathPositionBias, int trophyCost) : 
        base(packageInfo, name, preLevels, pathName, pathPositionBias)
    {
		this.trophyCost = trophyCost;
    }

    public override TargetInfo.TargetType GetTargetType()
    {
        return TargetInfo.TargetType.BARRIER;
    }
	
	public override int GetCollectedTrophiesCount(ATrophy.TrophyClass trophyClass)
	{
		return 0;
	}
}
