/*
 * Shows its object only when the selected level has no ungathered rewards left, and re-checks each
 * time the injected level binding changes.
 */
using TordeRel;
using System.Collections;

public class AllLevelRewardsGatheredVisibility : Visibility
{
    IBinding<LevelTargetInfo> selectedLevelBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService<IBinding<LevelTargetInfo>>(ref selectedLevelBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // When the binding holds no level, the visibility stays as it was.
        if (HasChanged(selectedLevelBinding) && selectedLevelBinding.Data != null)
        {
            SetVisible(selectedLevelBinding.Data.GetUngatheredRewardCount() == 0);
        }
    }
}
