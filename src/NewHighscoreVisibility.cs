/*
 * Shows or hides a new-best-time marker by comparing the bound level's current best times with the
 * ones stored when the level started. A lower time counts as better, so a best time below its
 * start value means a record was set this run. Visibility is recomputed on each service change,
 * and a used checkpoint always hides the marker.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class NewHighscoreVisibility : Visibility
{
    public enum BestTimeType
    {
        Normal,
        Special,
        Any
    }

    /// <summary>
    /// Selects which best time decides visibility; Any accepts either comparison.
    /// </summary>
    public BestTimeType timeType;

    private IBinding<LevelTargetInfo> binding;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            this.GetService(ref this.binding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // don't show this if the player used a checkpoint
        if (LevelCheckpointHandler.checkpointUsed)
        {
            SetVisible(false);
        }
        else
        {
            switch (timeType)
            {
                case BestTimeType.Normal:
                    // Example: start best 42.0 and current best 39.5 give 39.5 < 42.0, so the
                    // marker shows.
                    SetVisible(binding.Data != null && LevelAnalytic.timeAnalyticBinding != null && LevelAnalytic.timeAnalyticBinding.Data != null && binding.Data.GetBestTime(LevelTargetInfo.BestTimeType.Normal) < LevelAnalytic.timeAnalyticBinding.Data.lastStartBestTime);
                    break;
                case BestTimeType.Special:
                    // This case also needs the special trophy to have been unlocked when the level
                    // began.
                    SetVisible(binding.Data != null && LevelAnalytic.timeAnalyticBinding != null && LevelAnalytic.timeAnalyticBinding.Data != null && binding.Data.WasSpecialTrophyUnlockedOnLevelstart() && binding.Data.GetBestTime(LevelTargetInfo.BestTimeType.SpecialTrophy) < LevelAnalytic.timeAnalyticBinding.Data.lastStartSpecialBestTime);
                    break;
                case BestTimeType.Any:
                    // Unlike Special, this branch does not check whether the trophy was unlocked
                    // at level start.
                    SetVisible(binding.Data != null && LevelAnalytic.timeAnalyticBinding != null && LevelAnalytic.timeAnalyticBinding.Data != null
                                                       && (binding.Data.GetBestTime(LevelTargetInfo.BestTimeType.Normal) < LevelAnalytic.timeAnalyticBinding.Data.lastStartBestTime || binding.Data.GetBestTime(LevelTargetInfo.BestTimeType.SpecialTrophy) < LevelAnalytic.timeAnalyticBinding.Data.lastStartSpecialBestTime));
                    break;
            }
        }
    }
}
