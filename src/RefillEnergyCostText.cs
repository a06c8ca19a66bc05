/*
 * Displays the configured EnergyRefill cost; AwakeEx waits for base setup, then caches the
 * matching cost entry from the configuration service.
 */
using System.Collections;
using System.Linq;

public class RefillEnergyCostText : UIText<Configuration>
{
	private OtherCostConfiguration energyRefillCost;

	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		this.energyRefillCost = (from c in this.service.otherCostConfigurations
		where c.id == "EnergyRefill"
		select c).First<OtherCostConfiguration>();
		yield break;
	}

	protected override string GetText(Configuration configuration)
	{
		// Ignores the passed configuration and uses the entry cached in AwakeEx.
		return this.energyRefillCost.cost.ToString();
	}
}
