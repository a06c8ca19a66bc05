/*
 * Shows this element while TreasureManager reports at least one unlocked treasure. The check
 * reruns on every service change once AwakeEx has obtained the manager.
 */
using TordeRel;
using System.Collections;

public class IsOneTreasureUnlockedVisibility : Visibility
{
    private TreasureManager treasureManager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), base.GetService<TreasureManager>(ref this.treasureManager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        this.SetVisible(this.treasureManager.IsAnyTreasureUnlocked());
    }
}
