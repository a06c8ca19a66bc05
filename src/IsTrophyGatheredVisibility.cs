/*
 * Shows this object only when the bound level info marks the bound trophy's id as collected, and
 * rechecks whenever the trophy binding changes while it is bound.
 */
using TordeRel;
using System.Collections;
public class IsTrophyGatheredVisibility : Visibility
{
    IBinding<LevelTargetInfo> levelBinding;
    IBinding<ATrophy> binding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out levelBinding), GetService(out binding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(binding) && binding.IsBound)
        {
            SetVisible(levelBinding.Data.IsLevelTrophyCollected(binding.Data.Id));
        }
    }
}
