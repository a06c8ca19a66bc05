/*
 * Shows its object only while the EnergyManager reports energy at or above maximum, re-checking
 * whenever that manager signals a change.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class IsEnergyFullVisibility : Visibility
{
    EnergyManager energyManager;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref energyManager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(energyManager))
        {
            SetVisible(energyManager.IsEnergyFull());
        }
    }
}
