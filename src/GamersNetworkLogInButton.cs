/*
 * Starts gamers-network sign-in on click, once the initializer service has been obtained during
 * initialization.
 */
using System.Collections;
using TordeRel;
using TordeRel.GamersNetwork;
using GameGamersNetwork;


public class GamersNetworkLogInButton : CSButton
{
	private GamersNetworkInitializer gamersNetworkInitializer;

	protected override IEnumerable AwakeEx()
	{
		return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			GetService(out gamersNetworkInitializer));
	}
	
	protected override void OnClicked()
	{
		// The initializer is told of the click before the network is initialized.
		gamersNetworkInitializer.OnGamersNetworkButtonClicked();
		GamersNetwork.Initialize();
	}
}
