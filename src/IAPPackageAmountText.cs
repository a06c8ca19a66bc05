/*
 * Shows the bound package's amount as text, using the integer's default ToString.
 */
using TordeRel;

using UnityEngine;
using UnityEngine.UI;

public class IAPPackageAmountText : UIText<IBinding<IAPPackageConfiguration>>
{
	protected override string GetText(IBinding<IAPPackageConfiguration> coinPackageConfigurationBinding)
	{
		return coinPackageConfigurationBinding.Data.amount.ToString();
	}
}
