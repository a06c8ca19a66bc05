/*
 * Shows the element when the bound treasure's reward has been collected. The nullIsTrue flag lets
 * a missing treasure count as visible.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class IsTreasureRewardCollectedVisibility : Visibility
{
    [SerializeField] private bool nullIsTrue;

    private IBinding<Treasure> treasureBinding;
    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), GetService<IBinding<Treasure>>(ref this.treasureBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (!nullIsTrue && !treasureBinding.IsBound)
        {
            return;
        }

        // && binds tighter than ||. With nullIsTrue set and no data, the left side is true and
        // IsRewardCollected is never called.
        SetVisible(treasureBinding.Data == null && nullIsTrue || treasureBinding.Data.IsRewardCollected());
    }
}
