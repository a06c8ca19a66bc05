/*
 * Shows this object only when the bound trophy's type equals the type chosen in the inspector. The
 * check runs again whenever the trophy binding changes and is bound.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class IsTrophyOfTypeVisibility : Visibility
{
    [Range(0, 2)]
    public int trophyId;
    public ATrophy.TrophyType trophyTypeToCheck;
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
            SetVisible(binding.Data.getTrophyType() == trophyTypeToCheck);
        }
    }
}
