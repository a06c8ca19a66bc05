/*
 * Shows the bound package's cost as text, using RealMoney's ToString.
 */
using TordeRel;

using UnityEngine;
using UnityEngine.UI;

public class IAPPackageCostText : UIText<IBinding<IAPPackageConfiguration>>
{
	protected override string GetText(IBinding<IAPPackageConfiguration> coinPackageConfigurationBinding)
	{
		return coinPackageConfigurationBinding.Data.cost.ToString();
	}
}
