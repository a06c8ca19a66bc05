/*
 * Picks and grants mini-game rewards and exposes reward statistics to the cheat GUI. After
 * configuration and the mini-game profile are obtained, CollectRandomReward picks a reward id,
 * using a fixed reward when one is defined for the upcoming play number and otherwise a random
 * draw from the configured list that skips rewards already at their cap. The reward is then
 * collected and recorded in the profile. The cheat properties compare how often each reward was
 * collected with its configured probability.
 */
using System.Collections.Generic;
using TordeRel;
using TordeRel.CheatGui;
using TordeRel.Math;

public class MiniGameManager : SingletonInitializationBehaviour<MiniGameManager>
{
	private Configuration configuration;
	private MiniGameProfile miniGameProfile;

	/// <summary>
	/// Keyed by play number, looked up as TimesPlayed + 1, so the third play yields PT_5_3 instead
	/// of a random draw.
	/// </summary>
	public Dictionary<int, string> fixedRewards = new Dictionary<int, string>() 
	{
		{3, "PT_5_3"}
	};

    public bool showMinigameScreenOnNextMainMenuSceneLoad;

	//CHEAT GUI CONTENT

	string GetProbString(string s){
		// Shows collected count, configured normalized probability and observed rate; the rate is
		// collected count over play count, forced to 0 before any play, e.g. 3 of 12 plays gives
		// 0.25 and prints as 25.
		return  "got: " + miniGameProfile.GetRewardCollectedCount(s) + "\t prob: " + roundTo2(configuration.miniGameRewardProbabilityList.Find((x) => x.data.reward.Equals(s)).normalizedProbability) + "%\t actual: " + roundTo2((miniGameProfile.GetPlayCount() == 0) ? 0 : (float)miniGameProfile.GetRewardCollectedCount(s) / miniGameProfile.GetPlayCount()) + "%";
	}
	/// <summary>
	/// Scales a fraction to a percent truncated to two decimals: 0.123456 becomes 1234.56, then
	/// 1234, then 12.34.
	/// </summary>
	double roundTo2(double percent){
		percent *= 10000;
		int cpercent = (int)percent;
		return (cpercent / 100f);
	}

	[CheatGuiDisplayable(true, true)] public int TimesPlayed { get { return miniGameProfile.GetPlayCount(); } }

	[CheatGuiDisplayable(true, true)] 
	public string Jellies5Gathered { get { return GetProbString("JELLIES_5"); } }
	[CheatGuiDisplayable(true, true)] 
	public string Jellies10Gathered { get { return GetProbString("JELLIES_10"); } }
	[CheatGuiDisplayable(true, true)] 
	public string Jellies20Gathered { get { return GetProbString("JELLIES_20"); } }
	[CheatGuiDisplayable(true, true)] 
	public string Jellies50Gathered { get { return GetProbString("JELLIES_50"); } }
	[CheatGuiDisplayable(true, true)] 
	public string Jellies100Gathered { get { return GetProbString("JELLIES_100"); } }

	[CheatGuiDisplayable(true, true)] 
	public string Premium1Gathered { get { return GetProbString("PREMIUM_1"); } }
	[CheatGuiDisplayable(true, true)] 
	public string Premium2Gathered { get { return GetProbString("PREMIUM_2"); } }
	[CheatGuiDisplayable(true, true)] 
	public string Premium5Gathered { get { return GetProbString("PREMIUM_5"); } }
	[CheatGuiDisplayable(true, true)] 
	public string Premium15Gathered { get { return GetProbString("PREMIUM_15"); } }

	[CheatGuiDisplayable(true, true)] 
	public string Key1Gathered { get { return GetProbString("KEY_1"); } }
	[CheatGuiDisplayable(true, true)] 
	public string Key3Gathered { get { return GetProbString("KEY_3"); } }

    [CheatGuiDisplayable(true, true)]
    public string MenergyGathered { get { return GetProbString("MENERGY"); } }

    [CheatGuiDisplayable(true, true)] 
	public string Energy1Gathered { get { return GetProbString("ENERGY_1"); } }
	[CheatGuiDisplayable(true, true)] 
	public string Energy2Gathered { get { return GetProbString("ENERGY_2"); } }

	[CheatGuiDisplayable(true, true)] 
	public string PT_5_1Gathered { get { return GetProbString("PT_5_1"); } }
	[CheatGuiDisplayable(true, true)] 
	public string PT_5_2Gathered { get { return GetProbString("PT_5_2"); } }
	[CheatGuiDisplayable(true, true)] 
	public string PT_5_3Gathered { get { return GetProbString("PT_5_3"); } }
	[CheatGuiDisplayable(true, true)] 
	public string PT_5_4Gathered { get { return GetProbString("PT_5_4"); } }
	[CheatGuiDisplayable(true, true)] 
	public string PT_5_5Gathered { get { return GetProbString("PT_5_5"); } }
	[CheatGuiDisplayable(true, true)] 
	public string PT_5_6Gathered { get { return GetProbString("PT_5_6"); } }

	//END CHEAT GUI CONTENT

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out configuration), GetService(out miniGameProfile));
	}

	/// <summary>
	/// Collects a reward and releases it
	/// </summary>
	/// <returns>The random reward.</returns>
	public Reward CollectRandomReward()
	{
		// The id comes from the fixed table or a random draw; small amounts are collected
		// silently, see ShouldRewardBeSilent.
		Reward reward = new Reward(GetReward());
		reward.Collect(RewardManager.RewardContainerType.Minigame, GameTracker.ResourceLocation.MinigameReward,
			SerializedUngatheredReward.CollectionRequirementType.ALL_LEVELS,
			ShouldRewardBeSilent(reward));
		
		// Recording in the profile feeds the collected counts that MayGatherElement checks against
		// each cap.
		miniGameProfile.CollectReward(reward);
		return reward;
	}

	/// <summary>
	/// Gets one of the rewards.
	/// </summary>
	private string GetReward() 
	{
		string reward = string.Empty;
		// TryGetValue leaves reward null when no entry exists, so the null-or-empty check covers
		// missing keys; e.g. TimesPlayed 2 looks up key 3.
		fixedRewards.TryGetValue(TimesPlayed  + 1, out reward);

		if (string.IsNullOrEmpty(reward))
		{
		return GetRandomReward();
		}
		else
		{
			return reward;
		}


	}

	private string GetRandomReward()
	{
		MiniGameRewardDefinition reward = null;
		do
		{
			// Redraws until MayGatherElement accepts the element, so a reward already at its cap
			// is never returned.
			reward = configuration.miniGameRewardProbabilityList.GetRandomElement(); 
		} while(!MayGatherElement(reward));
		return reward.reward;
	}

	/// <summary>
	/// Checks if the element may be gathered.
	/// </summary>
	/// <returns><c>true</c>, if element may  gather, <c>false</c> otherwise.</returns>
	/// <param name="element">Element.</param>
	private bool MayGatherElement(MiniGameRewardDefinition element) 
	{
		// A maxCount of 0 means uncapped; with maxCount 2, a reward already collected twice is
		// refused.
		return element.maxCount == 0 || miniGameProfile.GetRewardCollectedCount(element.reward) < element.maxCount;
	}

	/// <summary>
	/// The Reward will pop up in the list if the reward is premium 15 or more, keys 3 or more, jellies 100 or more, energy 5 or more
	/// </summary>
	/// <returns></returns>
	private bool ShouldRewardBeSilent(Reward reward)
	{
		// True means silent: e.g. 50 jellies stays silent while 100 does not; types not listed
		// here are never silent.
		switch (reward.GetRewardType())
		{
			case Reward.RewardType.Jellies:
				return (reward.config as JelliesRewardConfigEntry).amount < 100;
			case Reward.RewardType.Key:
				return (reward.config as KeyRewardConfigEntry).amount < 3;
			case Reward.RewardType.Premium:
				return (reward.config as PremiumRewardConfigEntry).amount < 15;
			case Reward.RewardType.Energy:
				return (reward.config as EnergyRewardConfigEntry).amount < 5;
			default:
				return false;
		}
	}

}

/// <summary>
/// One row of the reward list read from the CSV columns reward and maxCnt; a missing field leaves
/// the default, so a missing maxCnt gives 0, which MayGatherElement treats as uncapped.
/// </summary>
public class MiniGameRewardDefinition
{
    public string reward;
    public int maxCount;

    public MiniGameRewardDefinition(CsvHelper.CsvReader reader)
    {
        reader.TryGetField("reward", out reward);
        reader.TryGetField("maxCnt", out maxCount);
    }
}
