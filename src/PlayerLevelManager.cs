/*
 * Turns gathered jellies into player levels, using the configured level table and the experience
 * stored in PlayerProfile. Level n uses table entry n-1, whose jellies value is the amount needed
 * to leave that level. That entry's reward, if non-empty, is collected on level-up. Once the level
 * passes the table's length, the player is at maximum level and extra jellies are dropped.
 */
using System;
using System.Collections;
using TordeRel;
using TordeRel.CheatGui;

public class PlayerLevelManager : SingletonInitializationBehaviour<PlayerLevelManager>
{
	private PlayerProfile playerProfile;

	private Configuration configuration;

	public event Action<int> OnJelliesGathered;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref playerProfile), GetService(ref configuration));
	}

	public int GetPlayerLevel()
	{
		return playerProfile.PlayerLevel;
	}

	public bool IsMaxLevel()
	{
		// Example: with three table entries, levels 1 to 3 have thresholds and level 4 is the
		// maximum.
		return GetPlayerLevel() - 1 >= configuration.playerLevelDefinitions.Count;
	}

	public int GetCollectedJelliesThisLevel()
	{
		return playerProfile.CollectedExperienceThisLevel;
	}

	public int GetMaxNeededJelliesForNextLevel()
	{
		// -1 means there is no next level.
		return (!IsMaxLevel()) ? configuration.playerLevelDefinitions[GetPlayerLevel() - 1].jellies : (-1);
	}

	[CheatGuiInvokable(true, true)]
	public void AddJellies(int cnt)
	{
		// Listeners hear the full amount before any of it is applied, even at maximum level.
		if (this.OnJelliesGathered != null)
		{
			this.OnJelliesGathered(cnt);
		}
		int remainingJellies = cnt;
		while (remainingJellies > 0 && !IsMaxLevel())
		{
			playerProfile.CollectedExperienceThisLevel += remainingJellies;
			if (playerProfile.CollectedExperienceThisLevel >= GetMaxNeededJelliesForNextLevel())
			{
				// Overflow carries over: needing 10 with 4 held, adding 15 gives 19, a level-up,
				// and 9 added in the next loop pass.
				remainingJellies = playerProfile.CollectedExperienceThisLevel - GetMaxNeededJelliesForNextLevel();
				PlayerLevelDefinition playerLevelDefinition = configuration.playerLevelDefinitions[GetPlayerLevel() - 1];
				if (!string.IsNullOrEmpty(playerLevelDefinition.reward))
				{
					Reward reward = new Reward(playerLevelDefinition.reward);
					// The reward carries the level being reached, computed before the increment
					// below.
					reward.additionalData.Add(playerProfile.PlayerLevel + 1);
					reward.Collect(RewardManager.RewardContainerType.LevelUp, GameTracker.ResourceLocation.LevelUp, SerializedUngatheredReward.CollectionRequirementType.ContainerOpening, false);
				}
				playerProfile.PlayerLevel++;
				playerProfile.CollectedExperienceThisLevel = 0;
			}
			else
			{
				// Below the threshold the jellies stay in CollectedExperienceThisLevel and the
				// loop ends.
				break;
			}
		}
		SetChanged();
	}
}
