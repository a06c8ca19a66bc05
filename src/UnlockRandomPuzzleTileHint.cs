/*
 * On click, spends premium currency to unlock a random hint on the bound puzzle, or opens the
 * coins shop if the player cannot afford it. Nothing happens when no puzzle is bound or it has no
 * locked hints.
 */
using UnityEngine;
using System.Collections;
using TordeRel;
using System.Linq;

public class UnlockRandomPuzzleTileHint : CSButton {

	private IBinding<PuzzleTreasure> puzzleBinding;
	private PremiumProfile coinProfile;
	private OtherCostConfiguration hintCost;
	private StatisticsProfile statisticsProfile;
	private GameTracker gameTracker;
	private LayerManager layerManager;
		
	protected override IEnumerable AwakeEx ()
	{
		Configuration configuration = null;
		yield return InitializationBehaviour.WaitAll (
			base.AwakeEx (),
            GetService(ref puzzleBinding),
			GetService(ref coinProfile),
            GetService(ref configuration),
            GetService(ref statisticsProfile),
            GetService(ref gameTracker),
			GetService(ref layerManager)
		);

		// The cost is looked up once. First throws if no entry has id Hint.
		hintCost = configuration.otherCostConfigurations.First(c => c.id == "Hint");
	}
	
	protected override void OnClicked ()
	{
		if(puzzleBinding.Data != null && puzzleBinding.Data.LockedHintsAvailable()) {
			// Affordable when premium1 is at least the cost; for example, 10 coins buys a 10-coin
			// hint.
			if(coinProfile.premium1 >= hintCost.cost) {
				coinProfile.DecreasePremium(hintCost.cost, GameTracker.ResourceLocation.PuzzleHint);
				puzzleBinding.Data.UnlockRandomHint();
				// Statistics and tracking are updated only after a successful purchase.
				statisticsProfile.totalTimesPremiumUsedForPuzzleHints++;
				gameTracker.TrackUsePremiumForPuzzleHints(puzzleBinding.Data.puzzleId);
			} else {
				layerManager.Set("Windows","CoinsShop",true);
			}
		}
	}
}
