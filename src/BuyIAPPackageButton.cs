/*
 * Buys the in-app package chosen by a sibling binding when clicked. Initialization waits for the
 * purchaser, layer manager and binding services, and a click restores the Windows layer from the
 * stack before the purchase starts.
 */
using System.Collections;

using TordeRel;

using UnityEngine;
using UnityEngine.UI;

using Debug = UnityEngine.Debug;

public class BuyIAPPackageButton : CSButton
{
	private Purchaser purchaser;
	private LayerManager layerManager;
	private IBinding<IAPPackageConfiguration> coinPackageConfigurationBinding;

	protected override IEnumerable AwakeEx()
	{
		return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			GetService(out purchaser),
			GetService(out layerManager),
			GetService(out coinPackageConfigurationBinding));
	}

	protected override void OnClicked()
	{
		layerManager.SetFromStack("Windows");

		purchaser.Purchase(coinPackageConfigurationBinding.Data.id);
	}
	
}
