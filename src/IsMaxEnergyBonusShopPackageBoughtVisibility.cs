/*
 * Shows its object while the energy manager reports the max-energy bonus shop package as bought,
 * rechecked on every service change.
 */
using System.Collections;
using TordeRel;

public class IsMaxEnergyBonusShopPackageBoughtVisibility : Visibility
{
	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), base.GetService(ref this.energyManager, null, false, true));
		yield break;
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		this.SetVisible(this.energyManager.IsMaxEnergyBonusShopPackageBought());
	}

	private EnergyManager energyManager;
}
