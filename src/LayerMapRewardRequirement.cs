/*
 * Collects its reward only while the MainMenu scene shows the Map screen, with no loading screen
 * and no reward window open.
 */
using TordeRel;
using UnityEngine;
using UnityEngine.SceneManagement;

class LayerMapRewardRequirement : RewardCollectionRequirement
{
    protected override void OnServiceChanged()
    {
        if (this.RequirementMet())
        {
            this.CollectReward();
        }
    }

    /// <summary>
    /// Returns false at the first failed check: first the reward window, then the active scene,
    /// then the layer manager and its two layers.
    /// </summary>
    protected override bool RequirementMet()
    {
        if (!base.RequirementMet())
        {
            return false;
        }
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            return false;
        }
        if (this.layerManager == null)
        {
            return false;
        }
        if (!this.layerManager.IsSet("LoadingScreen", string.Empty))
        {
            return false;
        }
        if (!this.layerManager.IsSet("Screens", "Map"))
        {
            return false;
        }
        return true;
    }
}
