/*
 * Visibility that shows its object only while the reward root binding service holds non-null Data,
 * re-evaluated each time OnServiceChanged is called.
 */
using UnityEngine;
using TordeRel;

public class IsMiniGameChestOpenVisibility : Visibility
{
    private MenuRewardRootBinding rewardRootBinding;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), this.GetService(out this.rewardRootBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        SetVisible(rewardRootBinding.Data != null);
    }
}
