/*
 * Describes one playable level on the map and keeps most of its progress in the shared
 * TargetProfile singleton, keyed by this instance: deaths, starts, trophies, best times,
 * checkpoints, secret rooms, hints and rewards. Energy costs, trophies and rewards come in through
 * the constructor, while hint lists live only in memory. The level flow is expected to call
 * OnLevelReset at each start, OnCharacterDies on each death and SetDone on completion. SetDone
 * relies on flags that OnLevelReset sets, and it must run its checks before base.SetDone marks the
 * level done. The full level data is loaded separately and cached in sLevelData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TordeRel;
using System.Reflection;
using System.IO;


public class LevelTargetInfo : TargetInfo
{
	private const string mainPathTargetPackageName = "Core";
    public enum BestTimeType
    {
        Normal,
        SpecialTrophy
    }

    /// <summary>
    /// Every hint id passed to RegisterSecret, kept only for this session.
    /// </summary>
    [NonSerialized]
    private List<string> registeredHints = new List<string>();
    /// <summary>
    /// Hint ids that UnlockLevelSecretHint can still hand out: registered with hints allowed and
    /// not yet unlocked in the profile.
    /// </summary>
    [NonSerialized]
    private List<string> availableHints = new List<string>();

    [NonSerialized]
    public int lums;

    /// <summary>
    /// Cost per energy barrier, indexed by barrier id, and also summed by
    /// GetFullEnergyCostsToStart.
    /// </summary>
    [NonSerialized]
    public int[] energyCosts;

    /// <summary>
    /// Trophies of the level. Some methods look them up by Id, GetTrophyBinding uses one-based
    /// positions, and WasSpecialTrophyUnlockedOnLevelstart expects exactly four entries.
    /// </summary>
    [NonSerialized]
    public ATrophy[] trophies;

    /// <summary>
    /// Rewards keyed by an internal id, which is the value the profile stores when a reward is
    /// collected.
    /// </summary>
    [NonSerialized]
    public Dictionary<int, Reward> rewards;

    [NonSerialized]
    public int index;

    /// <summary>
    /// Filled asynchronously by LoadLevelData and null until it has loaded. It is the only field of
    /// this class without NonSerialized.
    /// </summary>
    public SerializedLevelData sLevelData;

    public LevelTargetInfo(PackageInfo packageInfo, int index, string name, TargetInfo[] preLevels, string pathName, float pathPositionBias, int lums, int[] energyCosts, ATrophy[] trophies, Dictionary<int, Reward> rewards) :
        base(packageInfo, name, preLevels, pathName, pathPositionBias)
    {
        this.index = index;

        this.lums = lums;

        this.energyCosts = energyCosts;

        this.trophies = trophies;

        this.rewards = rewards;
    }

    public bool isOnMainPath{
		get {
			return packageInfo.name == mainPathTargetPackageName;
		}
	}
	
    /// <summary>
    /// Stored per level in TargetProfile. The private setter lets only this class change the value,
    /// and each write raises Changed.
    /// </summary>
    public int numberOfDeaths
    {
        get
        {
            return SingletonInitializationBehaviour<TargetProfile>.instance.GetNumberOfDeaths(this);
        }
        private set
        {
            SingletonInitializationBehaviour<TargetProfile>.instance.SetNumberOfDeaths(this, value);
			this.SetChanged();
        }
    }

    public int numberOfLevelStarts
    {
        get
        {
            return SingletonInitializationBehaviour<TargetProfile>.instance.GetNumberOfLevelStarts(this);
        }
        private set
        {
            SingletonInitializationBehaviour<TargetProfile>.instance.SetNumberOfLevelStarts(this, value);
            this.SetChanged();
        }
    }

    /// <summary> Computes the summed energy costs from idOffset on, minus 1 if the level is done, but at least 1.</summary>
    public int GetFullEnergyCostsToStart(int idOffset = 0)
    {
        if (energyCosts == null) return 0;
        // Example: costs {2, 3, 1} with idOffset 1 sum to 4, which becomes 3 once the level is
        // done. An offset past the end sums to 0 and is clamped up to 1, while null costs return
        // 0.
        return Mathf.Max(1, energyCosts.ToList().Skip(idOffset).Sum() - (IsTargetDone() ? 1 : 0));
    }
	
	
	public override int GetCollectedTrophiesCount(ATrophy.TrophyClass trophyClass)
	{
       return SingletonInitializationBehaviour<TargetProfile>.instance.CollectedTrophyCountInLevel(this, trophyClass);
	}
	
    public bool IsLevelTrophyCollected(int trophyId)
    {
        // The defined check runs first, so a missing id returns false instead of passing a null
        // trophy to the profile.
        return IsLevelTrophyDefined(trophyId) && SingletonInitializationBehaviour<TargetProfile>.instance.IsTrophyCollected(this, trophies.FirstOrDefault(x => x.Id == trophyId));
    }

    public bool IsLevelTrophyDefined(int trophyId)
    {
        // Requires at least trophyId entries plus an element whose Id matches.
        return trophies != null && trophies.Length >= trophyId && (trophies.FirstOrDefault(x => x.Id == trophyId) != null);
    }

    private bool SpecialTrophyRequirementsMet()
    {
        // Special trophy mode is a global unlock held in StatisticsProfile and set near the end of
        // SetDone.
        return SingletonInitializationBehaviour<StatisticsProfile>.instance.specialTrophyUnlocked;
    }

    public bool IsSpecialTrophyUnlocked()
    {
        return SpecialTrophyRequirementsMet() && SingletonInitializationBehaviour<TargetProfile>.instance.IsSpecialTrophyUnlocked(this);
    }

    public bool WasSpecialTrophyUnlockedOnLevelstart()
    {
        // Answers from the snapshot that OnLevelReset takes, not from the current profile. There
        // must be exactly four trophies, and the first three must already have been collected when
        // the run started.
        if (!SpecialTrophyRequirementsMet() || trophies == null || trophies.Length != 4) return false;

        for (int i = 0; i < 3; i++)
        {
            if (trophies[i] == null || !trophies[i].alreadyGatheredOnLevelstart) return false;
        }
        return true;
    }

    /// <summary>
    /// trophyId is a one-based position: id 1 returns trophies[0], and an id above Length returns
    /// null.
    /// </summary>
    public ATrophy GetTrophyBinding(int trophyId)
    {
        if (this.trophies == null || trophyId > trophies.Length)
        {
            return null;
        }

        return trophies[trophyId - 1];
    }

    /// <summary>
    /// An unknown type returns -1; CheckBestTime and CheckSpecialBestTime also treat -1 as no
    /// recorded time.
    /// </summary>
    public long GetBestTime(BestTimeType type)
    {
        switch (type)
        {
            case BestTimeType.Normal:
                return SingletonInitializationBehaviour<TargetProfile>.instance.GetBestTime(this);
            case BestTimeType.SpecialTrophy:
                return SingletonInitializationBehaviour<TargetProfile>.instance.GetSpecialBestTime(this);
            default:
                return -1;
        }
    }

    public void SetBestTime(BestTimeType type, long time)
    {
        switch (type)
        {
            case BestTimeType.Normal:
                SingletonInitializationBehaviour<TargetProfile>.instance.SetBestTime(this, time);
                break;
            case BestTimeType.SpecialTrophy:
                SingletonInitializationBehaviour<TargetProfile>.instance.SetSpecialBestTime(this, time);
                break;
        }
    }

    #region Checkpoints

    /// <summary>
    /// Only CheckBestTime calls this, so the checkpoint bests are always those of the run that set
    /// the level's best time.
    /// </summary>
    private void SetCheckpointTimes(Dictionary<int, long> barrierTimes)
    {
        SingletonInitializationBehaviour<TargetProfile>.instance.SetCheckpointBestTimes(this, barrierTimes);
    }

    public long GetCheckpointBestTime(int id)
    {
        return SingletonInitializationBehaviour<TargetProfile>.instance.GetCheckpointBestTime(this, id);
    }

    public bool DoesCheckpointHaveBestTime(int id)
    {
        return SingletonInitializationBehaviour<TargetProfile>.instance.DoesCheckpointHaveBestTime(this, id);
    }

    #endregion

	/// <summary>
	/// Raised from SetDone when the profile does not yet mark the level done, which means on its
	/// first completion.
	/// </summary>
	public event Action<LevelTargetInfo> FirstTimeDone;
	
    /// <summary>
    /// Every call appends, so a repeated id is listed twice. The id becomes available only if hints
    /// are allowed and the profile has not already unlocked it.
    /// </summary>
    public void RegisterSecret(string hintID, bool hintAllowed)
    {
        registeredHints.Add(hintID);

        if (hintAllowed && !IsLevelSecretHintUnlocked(hintID))
        {
            availableHints.Add(hintID);
        }
		this.SetChanged();
    }

    /// <summary>
    /// List.Remove drops only the first occurrence of the id from each list.
    /// </summary>
    public void UnRegisterSecret(string hintID)
    {
        registeredHints.Remove(hintID);
        availableHints.Remove(hintID);

		this.SetChanged();
    }

    #region SecretRooms

    public bool IsLevelSecretRoomUnlocked(string secretID)
    {
        return SingletonInitializationBehaviour<TargetProfile>.instance.IsLevelSecretRoomUnlocked(this, secretID);
    }

    public void UnlockLevelSecretRoom(string secretID)
    {
		// The event fires only if the room was locked before this call. The check must therefore
		// come before the profile is updated.
		if(!IsLevelSecretRoomUnlocked(secretID) && FirstTimeLevelSecretRoomEntered != null)
		{
			FirstTimeLevelSecretRoomEntered();
		}
        SingletonInitializationBehaviour<TargetProfile>.instance.SetLevelSecretRoomUnlocked(this, secretID);
		
		this.SetChanged();
    }

    public void LockLevelSecretRoom(string secretID)
    {
        SingletonInitializationBehaviour<TargetProfile>.instance.SetLevelSecretRoomLocked(this, secretID);
		
		this.SetChanged();
    }

    public List<string> GetUnlockedLevelSecretRooms()
    {
        return SingletonInitializationBehaviour<TargetProfile>.instance.GetUnlockedLevelSecretRooms(this);
    }

    #endregion

    public event Action FirstTimeLevelSecretRoomEntered;

    #region LevelHints
	public bool SecretHintsAvailable() {
		return availableHints.Count != 0;
	}
	
    public bool IsLevelSecretHintUnlocked(string hintID)
    {
        return SingletonInitializationBehaviour<TargetProfile>.instance.IsLevelSecretHintUnlocked(this, hintID);
    }

    public void UnlockLevelSecretHint(string hintID = "")
    {
        // With no id given, a random available hint is picked; integer Random.Range excludes its
        // maximum, so the index lies in 0..Count-1. If no hints are available, nothing changes.
        if(string.IsNullOrEmpty(hintID)){ 
            if (availableHints.Count == 0) {
				return;
            }
            hintID = availableHints[UnityEngine.Random.Range(0, availableHints.Count)];
		}

        Debug.Log("unlocked hint: " + hintID);

        SingletonInitializationBehaviour<TargetProfile>.instance.SetLevelSecretHintUnlocked(this, hintID);
        // Removing the id keeps it from being picked again this session.
        availableHints.Remove(hintID);
		
		this.SetChanged();
    }

    public void LockLevelSecretHint(string hintID)
    {
        SingletonInitializationBehaviour<TargetProfile>.instance.SetLevelSecretHintLocked(this, hintID);

        if (availableHints != null)
        {
            // Returns the id to the pool so it can be chosen again, whether or not it was
            // registered.
            availableHints.Add(hintID);
        }
		
		this.SetChanged();
    }

    public List<string> GetUnlockedLevelSecretHints()
    {
        return SingletonInitializationBehaviour<TargetProfile>.instance.GetUnlockedLevelSecretHints(this);
    }
    #endregion
	
	public event Action<EnergyBarrier> ResetFromCheckpoint;

    /// <summary>
    /// Ids at or past Length cost nothing and return 0.
    /// </summary>
    public int GetEnergyBarrierCosts(int id)
    {
        if (!IsEnergyBarrierCostDefined(id))
        {
            return 0;
        }
        else
        {
            return energyCosts[id];
        }
    }

    public bool IsEnergyBarrierCostDefined(int id)
    {
        return this.energyCosts != null && id < this.energyCosts.Length;
    }

    public void CollectLevelReward(Reward reward)
    {
        if (!IsRewardCollected(reward))
        {
            // Maps the reward back to its key by comparing values with ==; if nothing matches,
            // FirstOrDefault yields a default pair whose Key is 0.
            int rewardId = rewards.FirstOrDefault(x => x.Value == reward).Key;
			
            SingletonInitializationBehaviour<TargetProfile>.instance.SetRewardCollected(this, rewardId);
			
			this.SetChanged();
        }
    }

    public bool IsRewardCollected(Reward reward)
    {
        // A null reward or an empty dictionary counts as not collected.
        if (reward == null || rewards.Count == 0) return false;

        int rewardId = rewards.FirstOrDefault(x => x.Value == reward).Key;

        return SingletonInitializationBehaviour<TargetProfile>.instance.IsLevelRewardCollected(this, rewardId);
    }

    public Reward GetRewardBinding(int internalRewardID)
    {
        // A missing key, like a key mapped to null, leaves reward null for the check below.
        rewards.TryGetValue(internalRewardID, out Reward reward);

        if (reward == null)
        {
            Debug.LogError("Reward with id " + internalRewardID + " is not defined for Level!");
            return null;
        }

        return reward;
    }

    public int GetRewardCount()
    {
        return rewards == null ? 0 : rewards.Count;
    }

    public int GetUngatheredRewardCount()
    {
        return rewards == null ? 0 : rewards.Count(x => !IsRewardCollected(x.Value));
    }

    public int GetGatheredRewardCount()
    {
        // For a non-null dictionary, this count and the ungathered count always add up to
        // GetRewardCount.
        return rewards == null ? 0 : rewards.Count(x => IsRewardCollected(x.Value));
    }

    public override TargetInfo.TargetType GetTargetType()
    {
        return TargetInfo.TargetType.LEVEL;
    }
    
	public event Action<List<ATrophy>> NewTrophiesUnlocked;
    
	public override void SetDone()
    {
        
        // The class of trophy that can be earned depends on the start snapshot: Special if the
        // first three trophies were held at level start, otherwise Normal. Only trophies of that
        // class that are not yet collected and whose goal is reached (queried with -1) are taken.
        if (trophies != null)
        {
            //Add trophies to profile
            List<ATrophy> gatheredTrophies = trophies.ToList().FindAll(x => x != null && x.getTrophyClass() == (WasSpecialTrophyUnlockedOnLevelstart() ? ATrophy.TrophyClass.Special : ATrophy.TrophyClass.Normal) && !SingletonInitializationBehaviour<TargetProfile>.instance.IsTrophyCollected(this, x) && x.GetTrophyGoalReached(-1));
            for (int i = 0; i < gatheredTrophies.Count; i++)
            {
                SingletonInitializationBehaviour<TargetProfile>.instance.SetTrophyCollected(this, gatheredTrophies[i]);
			    // Each newly collected trophy also grants a Reward whose key string depends on the
			    // trophy class.
			    new Reward((gatheredTrophies[i].getTrophyClass() == ATrophy.TrophyClass.Normal ? "KEY_1": "KEY_3")).Collect(RewardManager.RewardContainerType.MapTreasure, GameTracker.ResourceLocation.FirstTimeLevelTrophy, SerializedUngatheredReward.CollectionRequirementType.None, true);
            }

            if (gatheredTrophies.Count != 0)
            {
                // Any new trophy makes the next main menu load show the minigame screen.
                SingletonInitializationBehaviour<MiniGameManager>.instance.showMinigameScreenOnNextMainMenuSceneLoad = true;
            }
			
			// Listeners get the list even when it is empty.
			if(NewTrophiesUnlocked != null)
			{
				NewTrophiesUnlocked(gatheredTrophies);
			}
        }

		
        CheckSpecialBestTime();
        CheckBestTime();

        // IsTargetDone still reads the old state here because base.SetDone runs last; calling it
        // earlier would keep FirstTimeDone from ever firing.
        if (!this.IsTargetDone() && this.FirstTimeDone != null)
        {
            this.FirstTimeDone(this);
        }

        //Check Unlock of Speciala Trophy!
        if (!SingletonInitializationBehaviour<StatisticsProfile>.instance.specialTrophyUnlocked && SingletonInitializationBehaviour<StatisticsProfile>.instance.highestSucceededLevel >= SingletonInitializationBehaviour<Configuration>.instance.specialTrophyUnlockLevelThreshold &&
            SingletonInitializationBehaviour<TargetProfile>.instance.IsSpecialTrophyUnlocked(this))
        {
            // This global unlock needs the highest succeeded level to reach the configured
            // threshold and the profile to report the special trophy for this level.
            SingletonInitializationBehaviour<StatisticsProfile>.instance.specialTrophyUnlocked = true;
        }

        base.SetDone();
    }
    

    private void CheckSpecialBestTime()
    {
        if (!WasSpecialTrophyUnlockedOnLevelstart()) return;

        // First needs a Special-class trophy in the array because it has no default.
        if (trophies.First(x => x.getTrophyClass() == ATrophy.TrophyClass.Special).GetTrophyGoalReached(-1) == true)
        {
            // Truncates to whole hundredths: 12347 ms becomes 12340 ms.
            long specialLevelTime = (LevelAnalytic.timeAnalyticBinding.Data.TimeThisRoundMS / 10) * 10;
            if (specialLevelTime < GetBestTime(BestTimeType.SpecialTrophy) || GetBestTime(BestTimeType.SpecialTrophy) == -1)
            {
                SetBestTime(BestTimeType.SpecialTrophy, specialLevelTime);
            }
        }
    }

    private void CheckBestTime()
    {
        //check collectedtimes
        long levelTime = (LevelAnalytic.timeAnalyticBinding.Data.TimeThisRoundMS / 10) * 10;
        long bestLevelTime = GetBestTime(BestTimeType.Normal);
        // -1 means no best time yet, so the first completion always records its time.
        if (levelTime < bestLevelTime || bestLevelTime == -1)
        {
            SetBestTime(BestTimeType.Normal, levelTime);

            SetCheckpointTimes(LevelAnalytic.CheckpointTimes);
        }
    }

    public void OnLevelReset()
    {
        // Goes through the private setter, so the profile is updated and Changed is raised.
        numberOfLevelStarts++;
        if (trophies != null)
        {
            // Snapshots, for each non-null trophy, whether it was already collected at this start.
            // WasSpecialTrophyUnlockedOnLevelstart and SetDone read this snapshot, so it must run
            // before the run's SetDone.
            trophies.ToList().FindAll(x=> x!= null).ForEach(x => x.alreadyGatheredOnLevelstart =  SingletonInitializationBehaviour<TargetProfile>.instance.IsTrophyCollected(this,x));

        }
    }

    public void OnCharacterDies()
    {
        numberOfDeaths++;
    }

    public void OnLevelResetFromCheckpoint()
    {
        if (ResetFromCheckpoint != null)
        {
            // The checkpoint is read from LevelCheckpointHandler at the moment of the call.
            ResetFromCheckpoint(LevelCheckpointHandler.lastTriggeredRespawnableCheckpoint);
        }
    }

    #region Level Data Serialization

    private void LoadLevelData(Action OnDone = null)
    {
        // Reads the stored bytes by level name. OnDone runs only if deserializing into sLevelData
        // succeeds; a read error is only logged.
        SingletonInitializationBehaviour<LevelStorage>.instance.Read(
            this.name,
            bytes =>
            {
                if (!LevelDataSerializer.Deserialize(bytes, out sLevelData))
                {
                    Debug.LogError("Deserializing level data failed!");
                }
                else if (OnDone != null)
                {
                    OnDone();
                }
            },
            () =>
            {
                Debug.Log("Error loading File " + name);
            }
        );
    }

    public void LoadFullLevelData(bool forceReload = false, Action OnDone = null)
    {
        // sLevelData acts as a cache: it is reloaded only when missing or forced, and with cached
        // data OnDone runs immediately inside this call.
        if (sLevelData == null || forceReload)
        {
            Debug.Log("Loading full level data of level: " + name);
            LoadLevelData(OnDone);
        }
        else
        {
            Debug.Log("Full leveldata already loaded for level " + name);
            if (OnDone != null) OnDone();
        }
    }
    #endregion

}
