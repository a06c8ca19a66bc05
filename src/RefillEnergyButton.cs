/*
 * Button that spends premium currency to fill energy up to its maximum. AwakeEx resolves five
 * services plus the configuration and caches the cost entry whose id is EnergyRefill;
 * OnServiceChanged disables the button once energy reaches the maximum; OnClicked either pays and
 * grants the missing energy as a reward or opens the coins shop.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class RefillEnergyButton : CSButton
{
	protected override IEnumerable AwakeEx()
	{
		Configuration configuration = null;
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), base.GetService(ref this.energyManager, null, false, true), base.GetService(ref this.coinProfile, null, false, true), base.GetService(ref this.gameTracker, null, false, true), base.GetService(ref configuration, null, false, true), base.GetService(ref this.layerManager, null, false, true), base.GetService(ref this.statisticsProfile, null, false, true));
		// First throws if no EnergyRefill entry exists, so the configuration must contain one.
		this.energyRefillCost = configuration.otherCostConfigurations.First((OtherCostConfiguration c) => c.id == "EnergyRefill");
		yield break;
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (base.HasChanged(this.energyManager))
		{
			this.button.interactable = (this.energyManager.energy < this.energyManager.maximumEnergy);
		}
	}

	protected override void OnClicked()
	{
		int cost = this.energyRefillCost.cost;
		if (this.coinProfile.premium1 >= cost)
		{
			this.coinProfile.DecreasePremium(cost, GameTracker.ResourceLocation.EnergyShop);
			// Clamped at zero so surplus energy never gives a negative reward; max 10 and energy 7
			// gives ENERGY_3.
			int missingEnergy = Mathf.Clamp(this.energyManager.maximumEnergy - this.energyManager.energy, 0, int.MaxValue);
			this.layerManager.SetFromStack("Windows");
			new Reward("ENERGY_" + missingEnergy).Collect(RewardManager.RewardContainerType.RewardedVids, GameTracker.ResourceLocation.EnergyShop, SerializedUngatheredReward.CollectionRequirementType.None, false);
			this.statisticsProfile.totalTimesPremiumUsedForEnergy++;
			this.gameTracker.TrackUsePremiumForEnergy();
			return;
		}
		// Too little premium: opens the coins shop on the Windows layer without charging.
		this.layerManager.Set("Windows", "CoinsShop", true);
	}

	private PremiumProfile coinProfile;

	private EnergyManager energyManager;

	private GameTracker gameTracker;

	private StatisticsProfile statisticsProfile;

	private OtherCostConfiguration energyRefillCost;

	private LayerManager layerManager;
}
