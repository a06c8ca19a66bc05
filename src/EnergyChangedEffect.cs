/*
 * Feeds energy offset events from the energy profile into the base value-changed effect,
 * subscribing while enabled and unsubscribing while disabled.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class EnergyChangedEffect : ValueChangedEffect
{
    //Responsibilities:
    //Subscribing and unscubscribing from the changed energy event

    //Services:
    EnergyProfile energyProfile;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(ref this.energyProfile)
        );
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        this.energyProfile.EnergyOffset += OnValueChanged;
    }
    protected override void OnDisableEx()
    {
        // Guards against a profile that was never obtained, since removing a handler through a
        // null reference would throw.
        if (this.energyProfile != null)
        {
            this.energyProfile.EnergyOffset -= OnValueChanged;
        }
        base.OnDisableEx();
    }
}
