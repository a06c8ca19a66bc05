/*
 * Button that restarts the level, either from the start (quick or with the start screen) or from a
 * checkpoint. A checkpoint restart is free with the unlimited-checkpoints purchase and otherwise
 * costs premium currency. When the player cannot pay, it opens the coins shop instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;
using System.Linq;

public class ResetLevelButton : CSButton
{
	LevelStateManager levelStateManager;
	PremiumProfile coinProfile;
	GameTracker gameTracker;
	StatisticsProfile statisticsProfile;
	LayerManager layerManager;
	Profile profile;
	OtherCostConfiguration checkpointCosts;

	public bool fromCheckpoint = false;
	public bool quickReset = false;

	protected override IEnumerable AwakeEx()
	{
		Configuration configuration = null;

		yield return WaitAll(
			base.AwakeEx(),
			GetService(ref levelStateManager),
			GetService(ref coinProfile),
			GetService(ref statisticsProfile),
			GetService(ref gameTracker),
			GetService(ref layerManager),
			GetService(ref configuration),
			GetService(ref profile)
		);

		// Looked up only after WaitAll, because configuration is not set until then; First throws
		// if no entry has the id "Checkpoint".
		checkpointCosts = configuration.otherCostConfigurations.First(c => c.id == "Checkpoint");
	}

	protected override void OnClicked()
	{
		if (fromCheckpoint)
		{
			if (profile.unlimitedCheckpointsShopPackageBought)
			{
				levelStateManager.ResetLevelAndSetToDelay(LevelStateManager.LevelResetModeEnum.FromCheckpoint);
				statisticsProfile.totalTimesCheckpointUsed++;
			}
			else if (coinProfile.premium1 >= checkpointCosts.cost)
			{
				// With a cost of 5 and 7 premium held, 5 is spent and 2 remain before the reset;
				// holding only 4 would open the shop below instead.
				coinProfile.DecreasePremium(checkpointCosts.cost, GameTracker.ResourceLocation.CheckpointUse);
				levelStateManager.ResetLevelAndSetToDelay(LevelStateManager.LevelResetModeEnum.FromCheckpoint);
				statisticsProfile.totalTimesPremiumUsedForCheckpoints++;
				statisticsProfile.totalTimesCheckpointUsed++;
				gameTracker.TrackUsePremiumForCheckpoints();
			}
			else
			{
				layerManager.Set("Windows", "CoinsShop", true);
			}
		}
		else levelStateManager.ResetLevelAndSetToDelay(quickReset ? LevelStateManager.LevelResetModeEnum.FromStartQuick : LevelStateManager.LevelResetModeEnum.FromStartWithStartScreen);
	}
}
