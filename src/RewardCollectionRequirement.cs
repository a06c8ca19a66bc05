/*
 * Base for components that decide when a pending reward may be collected and then hand themselves
 * to the reward profile. Subclasses override OnServiceChanged and RequirementMet. Layer changes
 * reach OnServiceChanged through a LayerChanged subscription, which is made only when the active
 * scene changes. Both the scene and the layer subscriptions are removed on destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TordeRel;

public abstract class RewardCollectionRequirement : InitializationBehaviour
{
    public RewardProfile rewardProfile;

    public Reward reward;

    public SerializedUngatheredReward serializedReward;

    protected LayerManager layerManager;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            this.GetService(ref this.layerManager),
            this.GetService(ref this.rewardProfile));

        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += this.SceneManager_activeSceneChanged;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();

        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= this.SceneManager_activeSceneChanged;
        if (this.layerManager != null)
        {
            this.layerManager.LayerChanged -= this.OnLayerChanged;
        }
    }

    private void SceneManager_activeSceneChanged(Scene arg0, Scene arg1)
    {
        this.UpdateLayerManager();
    }

    /// <summary>
    /// Unsubscribing from the old manager first keeps a single handler attached as the manager is
    /// replaced on each scene change.
    /// </summary>
    private void UpdateLayerManager()
    {
        if (this.layerManager != null)
        {
            this.layerManager.LayerChanged -= this.OnLayerChanged;
        }

        this.layerManager = this.GetService<LayerManager>();

        if (this.layerManager != null)
        {
            this.layerManager.LayerChanged += this.OnLayerChanged;
        }
    }

    private void OnLayerChanged(string layer, string oldState, string newState)
    {
        this.OnServiceChanged();
    }

    public void CollectReward()
    {
        rewardProfile.RewardRequirementMet(this);
    }

    /// <summary>
    /// Returns false while the Windows layer shows RewardWindow, so no reward is collected while
    /// one is displayed.
    /// </summary>
    protected virtual bool RequirementMet()
    {
        return !this.layerManager.IsSet("Windows", "RewardWindow");
    }
}
