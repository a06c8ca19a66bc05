/*
 * Counts how many times each reward has been collected, using the mini-game dictionary in the
 * profile keyed by reward id, and derives a play count from those counts. All access goes through
 * the Profile service fetched in AwakeEx, so the other methods must not run before initialization
 * completes.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class MiniGameProfile : SingletonInitializationBehaviour<MiniGameProfile>
{
	private Profile profile;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(),
			GetService(out profile)
		);
	}

	public int GetRewardCollectedCount(string reward)
	{
		if (HasRewardCollected(reward))
		{
			return profile.serializedProfile.serializedMiniGame.collectedRewards[reward];
		}
		else
		{
			return 0;
		}
	}
	
	public int GetPlayCount()
	{
		// Sums the counts of all rewards, so {a:2, b:3} gives 5, and an empty dictionary gives 0.
		return profile.serializedProfile.serializedMiniGame.collectedRewards.Values.Sum();
	}	

	bool HasRewardCollected(string reward)
	{
		return profile.serializedProfile.serializedMiniGame.collectedRewards.ContainsKey(reward);
	}
	
	public void CollectReward(Reward reward)
	{
		// The first collection of an id adds the key with count 1, and later collections increment
		// it.
		if (HasRewardCollected(reward.rewardId))
		{
			profile.serializedProfile.serializedMiniGame.collectedRewards[reward.rewardId]++;
		}
		else
		{
			profile.serializedProfile.serializedMiniGame.collectedRewards.Add(reward.rewardId, 1);
		}
		SetChanged();
	}
}
