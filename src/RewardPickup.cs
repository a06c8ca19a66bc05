/*
 * Collects the bound reward as an in-level pickup when the character's collider enters this
 * trigger while the level is playing, then notifies the level state manager.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class RewardPickup : LevelStateListeningInitializationBehaviour
{
    private IBinding<Reward> rewardBinding;
    private CharacterPhysics charPhysics;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            this.GetService(ref this.rewardBinding),
            this.GetService(ref this.charPhysics));
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Requires a bound reward and the Playing state, so the pickup does nothing in any other
        // level state.
        if (this.rewardBinding != null && this.rewardBinding.Data != null
            && this.levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            if (coll == this.charPhysics.characterCollider)
            {
                Reward reward = this.rewardBinding.Data;
                reward.Collect(RewardManager.RewardContainerType.Ingame, GameTracker.ResourceLocation.InLevelPickupReward, SerializedUngatheredReward.CollectionRequirementType.None);
                // Called after Collect, once the reward has been handed to the collection path.
                this.levelStateManager.Reward();
            }
        }
    }
}
