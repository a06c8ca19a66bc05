/*
 * Grants game rewards for in-app store purchases. AwakeEx subscribes to the purchaser's purchase
 * event once all services are ready, and OnDestroyEx removes that subscription. The handler
 * dispatches on the package type to grant coins, a one-time max energy boost or unlimited
 * checkpoints.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Gundalf;
using TordeRel;

using GameStats;

public class GundalfInAppStoreListener : InitializationBehaviour
{
    private Purchaser purchaser;
    private EnergyManager energyManager;
    private Profile profile;
    
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll (base.AwakeEx(), GetService(ref purchaser), GetService(ref energyManager), GetService(ref profile));
	    
	    purchaser.IAPPackagePurchased += OnIAPPackagePurchased;
	}

    protected override void OnDestroyEx()
    {
        // purchaser stays null if the object is destroyed before AwakeEx obtained it, so there is
        // nothing to unsubscribe then.
        if (purchaser != null)
            purchaser.IAPPackagePurchased -= OnIAPPackagePurchased;
        
        base.OnDestroyEx();
    }
	
	private void OnIAPPackagePurchased (IAPPackageConfiguration iapPackageConfiguration, bool restorePurchase,
                                        int revenueInCents, string itemId, string receipt, string signature)
	{
        // Package types other than the three cases below are ignored, and the revenue, item id,
        // receipt and signature are not used here.
        switch (iapPackageConfiguration.iapPackageType)
        {
            case IAPPackageConfiguration.IAPPackageType.COINS:
                CoinPackagePurchased(iapPackageConfiguration.amount);
                break;
            
            case IAPPackageConfiguration.IAPPackageType.MENERGYBOOST:
                MaxEnergyBoostPackagePurchased(restorePurchase);
                break;
            
            case IAPPackageConfiguration.IAPPackageType.UNLIMITED_CHECKPOINTS:
                FreeCheckpointsPackagePurchased();
                break;
        }
    }

    private void CoinPackagePurchased(int amount)
    {
        // The reward id is built from the package amount, so an amount of 500 gives "PREMIUM_500".
        Reward coinsReward = new Reward("PREMIUM_" + amount);
        coinsReward.Collect(RewardManager.RewardContainerType.RewardedVids, GameTracker.ResourceLocation.PremiumShop);
    }
    
    private void MaxEnergyBoostPackagePurchased(bool restorePurchase)
    {
        // The boost is applied only once, so any later purchase or restore of this package does
        // nothing.
        if (!energyManager.IsMaxEnergyBonusShopPackageBought())
        {
            energyManager.BuyMaxEnergyBonusShopPackage();

            // A restored purchase still marks the package as bought, but it grants no energy
            // reward.
            if (!restorePurchase)
            {
                int valueMaxEnergyShopPackage = Configuration.instance.energyShopBoostPackageValue;
                Reward energyReward = new Reward("ENERGY_" + valueMaxEnergyShopPackage);
                energyReward.Collect(RewardManager.RewardContainerType.RewardedVids, GameTracker.ResourceLocation.EnergyShopMaxEnergyBoost,
                                     SerializedUngatheredReward.CollectionRequirementType.GameTracker);
            }
        }
    }
    
    private void FreeCheckpointsPackagePurchased()
    {
        // Only the profile flag is set, and restorePurchase makes no difference here.
        profile.unlimitedCheckpointsShopPackageBought = true;
    }
}
