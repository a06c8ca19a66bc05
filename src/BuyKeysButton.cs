/*
 * On click, trades premium for keys. If the premium1 balance covers buyKeysCosts, the cost is
 * taken, buyKeysAmount keys are added, a statistics counter is raised and the use is tracked.
 * Otherwise the CoinsShop window is shown in the Windows layer.
 */
using System.Collections;
using TordeRel;

public class BuyKeysButton : CSButton
{
	private PremiumProfile premiumProfile;
	private KeysProfile keysProfile;
	private Configuration configuration;
	private LayerManager layerManager;
	private StatisticsProfile statisticsProfile;
	private GameTracker gameTracker;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
			GetService(ref premiumProfile),
			GetService(ref keysProfile),
			GetService(ref configuration),
			GetService(ref layerManager),
			GetService(ref gameTracker),
			GetService(ref statisticsProfile));
	}

	protected override void OnClicked()
	{
		// A balance equal to the cost is enough, so a cost of 10 with a balance of 10 succeeds and
		// leaves 0.
		if (premiumProfile.premium1 >= configuration.buyKeysCosts)
		{
			premiumProfile.DecreasePremium(configuration.buyKeysCosts, GameTracker.ResourceLocation.KeysStore);
			keysProfile.IncreaseKeys(configuration.buyKeysAmount, GameTracker.ResourceLocation.KeysStore);
			statisticsProfile.totalTimesPremiumUsedForKeys++;
			gameTracker.TrackUsePremiumForKeys();
		}
		else
		{
			layerManager.Set("Windows", "CoinsShop", true);
		}
	}
}
