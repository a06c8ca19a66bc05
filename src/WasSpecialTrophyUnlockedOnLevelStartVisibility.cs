/*
 * Shows this object only when the bound level's special trophy was already unlocked at level
 * start, and rechecks whenever the level binding changes while it is bound.
 */
using TordeRel;
using System.Collections;

public class WasSpecialTrophyUnlockedOnLevelStartVisibility : Visibility
{
    IBinding<LevelTargetInfo> binding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out binding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(binding) && binding.IsBound)
        {
            SetVisible(binding.Data.WasSpecialTrophyUnlockedOnLevelstart());
        }
    }
}
