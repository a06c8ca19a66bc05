/*
 * Holds rewards that are granted but not yet collected. Each one is paired with a requirement
 * component added to this GameObject and with a SerializedUngatheredReward in the profile's
 * ungatheredRewards list. New rewards enter through CreateCachedRewardFromGameData. Saved ones are
 * rebuilt once, on the first switch to the scene named "MainMenu". Requirement components report
 * back through RewardRequirementMet. LateUpdate then collects at most one reported reward per
 * frame, oldest timestamp first, through RewardManager, and afterwards removes its component and
 * its saved entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RewardProfile : SingletonInitializationBehaviour<RewardProfile> {

    Profile profile;
    /// <summary>
    /// Maps each pending Reward to its requirement component. It is the only source
    /// RemoveCachedReward uses to find the saved entry.
    /// </summary>
    Dictionary<Reward, RewardCollectionRequirement> cachedRewards = new Dictionary<Reward, RewardCollectionRequirement>();
    List<RewardCollectionRequirement> requirementMet = new List<RewardCollectionRequirement>();
    /// <summary>
    /// Limits the rebuild of saved rewards to a single time, so later returns to the main menu do
    /// not add duplicate components.
    /// </summary>
    private bool savedRewardsLoaded = false;

    protected override IEnumerable AwakeEx() {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out profile)
        );
        // Subscribes only after the Profile service is obtained, because the handler reads
        // profile.serializedProfile.
        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
    }

    protected override void OnDestroyEx() {
        base.OnDestroyEx();
        SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
    }

    private void SceneManager_activeSceneChanged(Scene previousScene, Scene activeScene) {
        if (savedRewardsLoaded || !activeScene.name.Equals("MainMenu")) {
            return;
        }
        for (int i = 0; i < profile.serializedProfile.ungatheredRewards.Count; i++) {
            CreateCachedRewardFromSerializedData(profile.serializedProfile.ungatheredRewards[i]);
        }
        savedRewardsLoaded = true;
    }

    void LateUpdate() {
        if (requirementMet.Count == 0) {
            return;
        }
        // Sorting is ascending. With timestamps 30, 10 and 20, the reward stamped 10 is collected
        // this frame.
        requirementMet.Sort((RewardCollectionRequirement x, RewardCollectionRequirement y) => {
            return x.reward.timestamp.CompareTo(y.reward.timestamp);
        });
        // Reports made while the oldest is collected count (the others check again then); the oldest stays listed
        // meanwhile, so that its own late reports are ignored.
        RewardCollectionRequirement oldest = requirementMet[0];
        requirementMet.Clear();
        requirementMet.Add(oldest);
        RewardManager.instance.CollectReward(oldest.reward);
        RemoveCachedReward(oldest.reward);
        requirementMet.Remove(oldest);
    }

    public void CreateCachedRewardFromGameData(SerializedUngatheredReward.CollectionRequirementType requirementType, Reward reward) {
        // Lookup uses the dictionary's key comparison for Reward. A reward already cached adds no
        // second entry to the saved list.
        if (cachedRewards.ContainsKey(reward)) {
            Debug.Log("Already cached", this);
            return;
        }
        // The reward is stored as its Serialize() output. CreateCachedRewardFromSerializedData
        // later turns that text back into a Reward with XmlFileReader.
        var serializedReward = new SerializedUngatheredReward(requirementType, reward.Serialize());
        profile.serializedProfile.ungatheredRewards.Add(serializedReward);
        CreateRewardBehaviour(reward, serializedReward);
        SetChanged();
    }

    void CreateCachedRewardFromSerializedData(SerializedUngatheredReward serializedReward) {
        // Rebuilt rewards skip the list add and SetChanged, because their entry is already part of
        // the saved profile.
        var reward = XmlFileReader.DeserializeXmlStringStream<Reward>(serializedReward.rewardData);
        CreateRewardBehaviour(reward, serializedReward);
    }

    void CreateRewardBehaviour(Reward reward, SerializedUngatheredReward serializedReward) {
        using (Initializer.Lock()) {
            RewardCollectionRequirement userReward = null;
            switch (serializedReward.requirementType) {
                case SerializedUngatheredReward.CollectionRequirementType.Instant:
                    userReward = this.gameObject.AddComponent<InstantRewardRequirement>();
                    break;
                case SerializedUngatheredReward.CollectionRequirementType.LayerMap:
                    userReward = this.gameObject.AddComponent<LayerMapRewardRequirement>();
                    break;
                case SerializedUngatheredReward.CollectionRequirementType.SceneMainMenu:
                    userReward = this.gameObject.AddComponent<SceneMainMenuRewardRequirement>();
                    break;
                default:
                    break;
            }
            userReward.reward = reward;
            userReward.serializedReward = serializedReward;
            cachedRewards.Add(reward, userReward);
        }
    }

    /// <summary>
    /// Repeat reports from a requirement already queued are ignored. A requirement that is not a
    /// value in cachedRewards is logged as an error and dropped.
    /// </summary>
    public void RewardRequirementMet(RewardCollectionRequirement requirement) {
        if (requirementMet.Contains(requirement)) {
            return;
        }
        if (cachedRewards.ContainsValue(requirement)) {
            requirementMet.Add(requirement);
        } else {
            Debug.LogError("Tried to gather uncached reward!");
        }
    }

    void RemoveCachedReward(Reward reward) {
        if (!cachedRewards.ContainsKey(reward)) {
            return;
        }
        // The saved entry is read from the cached component before the component is destroyed and
        // the key is removed. After those steps it could no longer be found.
        profile.serializedProfile.ungatheredRewards.Remove(cachedRewards[reward].serializedReward);
        Destroy(cachedRewards[reward]);
        cachedRewards.Remove(reward);
        SetChanged();
    }

    internal bool isRewardCached(Reward reward) {
        return cachedRewards.ContainsKey(reward);
    }
}
