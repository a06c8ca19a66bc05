/*
 * Handles a button press while the bound level has secret hints available. It spends the
 * configured "Hint" cost from premium1 to unlock a hint, records the purchase in statistics and
 * tracking, and closes the purchase info window. When coins fall short it opens the coins shop
 * instead. Without level data or available hints, a click does nothing.
 */
using System.Linq;
using TordeRel;

public class UnlockRandomSecretHintButton : CSButton
{
	private IBinding<LevelTargetInfo> levelInfoBinding;
	private PremiumProfile coins;
	private OtherCostConfiguration hintCost;
	private StatisticsProfile statisticsProfile;
	private GameTracker gameTracker;
	private LayerManager layerManager;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		Configuration configuration = null;
		yield return WaitAll(
			base.AwakeEx(),
			GetService(ref levelInfoBinding),
			GetService(ref coins),
			GetService(ref configuration),
			GetService(ref statisticsProfile), 
			GetService(ref gameTracker), 
			GetService(ref layerManager));
		hintCost = configuration.otherCostConfigurations.First(c => c.id == "Hint");
	}

	protected override void OnClicked()
	{
		if (levelInfoBinding.Data != null && levelInfoBinding.Data.SecretHintsAvailable())
		{
			// A balance equal to the cost is enough: with a cost of 50, 50 coins buys the hint.
			if (coins.premium1 >= hintCost.cost)
			{
				coins.DecreasePremium(hintCost.cost, GameTracker.ResourceLocation.InLevelHint);
				levelInfoBinding.Data.UnlockLevelSecretHint(string.Empty);
				statisticsProfile.totalTimesPremiumUsedForInLevelHints++;
				gameTracker.TrackUsePremiumForInLevelHints();
				layerManager.Set("Windows", "LevelSecretHintPurchaseInfoWindow", false);
			}
			else
			{
				layerManager.Set("Windows", "CoinsShop", true);
			}
		}
	}
}
