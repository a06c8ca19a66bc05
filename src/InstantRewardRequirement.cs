/*
 * Collects its reward as soon as the inherited reward-window check passes, on each service change.
 */
using TordeRel;
using UnityEngine;
using UnityEngine.SceneManagement;

class InstantRewardRequirement : RewardCollectionRequirement
{
    protected override void OnServiceChanged()
    {
        if (RequirementMet())
        {
            this.CollectReward();
        }
    }
}
