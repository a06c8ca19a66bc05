/*
 * Adds in-game events to the shared StatisticsProfile counters. After its four services resolve,
 * it subscribes to static jump, jelly and air-time analytics events and to events on the selected
 * level data, the reward manager and the level state manager. OnDestroyEx removes the same
 * handlers. Each handler adds to a single counter.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class LevelStatisticsUpdater : InitializationBehaviour
{
    private StatisticsProfile statisticsProfile;
    private IBinding<LevelTargetInfo> selectedLevelBinding;
    private RewardManager rewardManager;
    private LevelStateManager levelStateManager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            this.GetService(ref statisticsProfile),
            this.GetService(ref selectedLevelBinding),
            this.GetService(ref rewardManager),
            this.GetService(ref levelStateManager));

        JumpAnalytic.OnJump += OnJump;
        JelliesAnalytic.OnJelliesCollected += OnJelliesGathered;
        TravelAnalytic.OnTimeInAir += OnAirTimeChanged;

        // Unsubscribing reads Data again, so these handlers are detached only if the binding still
        // holds the same object then.
        selectedLevelBinding.Data.NewTrophiesUnlocked += Data_NewTrophiesUnlocked;
        selectedLevelBinding.Data.FirstTimeLevelSecretRoomEntered += Data_LevelSecretRoomEntered;
        rewardManager.OnIngameRewardGathered += RewardManager_OnRewardGathered;
        levelStateManager.StateChanged += LevelStateManager_StateChanged;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();

        // Static events keep a reference to this instance until these handlers are removed.
        JumpAnalytic.OnJump -= OnJump;
        JelliesAnalytic.OnJelliesCollected -= OnJelliesGathered;
        TravelAnalytic.OnTimeInAir -= OnAirTimeChanged;

        selectedLevelBinding.Data.NewTrophiesUnlocked -= Data_NewTrophiesUnlocked;
        selectedLevelBinding.Data.FirstTimeLevelSecretRoomEntered -= Data_LevelSecretRoomEntered;
        rewardManager.OnIngameRewardGathered -= RewardManager_OnRewardGathered;
        levelStateManager.StateChanged -= LevelStateManager_StateChanged;
    }

    private void OnAirTimeChanged(float airTime)
    {
        statisticsProfile.airTime += airTime;
    }

    private void LevelStateManager_StateChanged(LevelStateManager.LevelState state)
    {
        if (state == LevelStateManager.LevelState.Dead)
        {
            statisticsProfile.characterDeaths++;
        }
    }

    private void RewardManager_OnRewardGathered(Reward reward)
    {
        // Every gathered in-game reward counts as one collected secret, whatever it contains.
        statisticsProfile.collectedSecrets++;
    }

    private void Data_NewTrophiesUnlocked(List<ATrophy> trophies)
    {
        // Trophies are counted by class; any class other than Normal or Special adds nothing.
        for (int i = 0; i < trophies.Count; i++)
        {
            if (trophies[i].getTrophyClass() == ATrophy.TrophyClass.Normal)
            {
                statisticsProfile.trophies++;
            }
            else if (trophies[i].getTrophyClass() == ATrophy.TrophyClass.Special)
            {
                statisticsProfile.specialTrophies++;
            }
        }
    }

    private void OnJump()
    {
        statisticsProfile.jumps++;
    }

    private void Data_LevelSecretRoomEntered()
    {
        statisticsProfile.enteredSecretRooms++;
    }

    private void OnJelliesGathered(int jellies)
    {
        statisticsProfile.levelJellies += jellies;
    }
}
