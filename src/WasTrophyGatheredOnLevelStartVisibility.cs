/*
 * Shows this object only when the bound trophy was already gathered at level start, and rechecks
 * each time the trophy binding changes and is bound.
 */
using TordeRel;
using System.Collections;

public class WasTrophyGatheredOnLevelStartVisibility : Visibility
{
    IBinding<ATrophy> binding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out binding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(binding) && binding.IsBound)
        {
            SetVisible(binding.Data.alreadyGatheredOnLevelstart);
        }
    }
}
