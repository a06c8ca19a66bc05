/*
 * Map target that grants one reward. Completing it marks it done through the base class and then
 * collects its reward as a map treasure, and it never holds trophies.
 */
using System;
using UnityEngine;
public class RewardTargetInfo : TargetInfo
{
    [NonSerialized]
    public Reward reward;

    [NonSerialized]
    public int index;

    public RewardTargetInfo(PackageInfo packageInfo, int index, string name, TargetInfo[] preLevels, string pathName, float pathPositionBias, Reward reward) :
        base(packageInfo, name, preLevels, pathName, pathPositionBias)
    {
        this.index = index;
        this.reward = reward;
    }
	
	public override int GetCollectedTrophiesCount(ATrophy.TrophyClass trophyClass)
	{
		return 0;
	}

    public override TargetInfo.TargetType GetTargetType()
    {
        return TargetInfo.TargetType.REWARD;
    }

    public override void SetDone()
    {
        // The done state is stored first, and then the reward is collected on every call.
        base.SetDone();

        this.reward.Collect(RewardManager.RewardContainerType.MapTreasure, GameTracker.ResourceLocation.RewardTarget);
    }
}
