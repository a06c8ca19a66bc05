/*
 * Shows the element only while a treasure is bound and that treasure is unlocked. An unbound
 * binding hides it, and the check reruns on every service change.
 */
using TordeRel;
using System.Collections;

public class IsTreasureUnlockedVisibility : Visibility
{
    private IBinding<Treasure> treasureBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), base.GetService<IBinding<Treasure>>(ref this.treasureBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        this.SetVisible(treasureBinding.IsBound && treasureBinding.Data.IsUnlocked());
    }
}
