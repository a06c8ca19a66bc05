/*
 * Shows its object only while the profile reports a refund available for this energy barrier on
 * the selected level.
 */
using TordeRel;
using UnityEngine;


public class IsEnergyBarrierRefundAvailableVisibility : Visibility
{
    EnergyBarrier barrier;
    IBinding<LevelTargetInfo> selectedLevelBinding;
    TargetProfile profile;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref barrier), GetService(ref selectedLevelBinding), GetService(ref profile));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Only profile changes trigger a re-check, not a new level selection alone.
        if (HasChanged(profile))
        {
            SetVisible(profile.IsEnergyBarrierRefundAvailable(selectedLevelBinding.Data, barrier.id));
        }
    }
}
