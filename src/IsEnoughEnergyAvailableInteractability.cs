/*
 * Enables the attached Button only when current energy covers the selected level's full start
 * cost, recomputing on each service change.
 */
using System.Collections;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class IsEnoughEnergyAvailableInteractability : InitializationBehaviour
{
    EnergyManager energyManager;
    IBinding<LevelTargetInfo> binding;
    Button button;

    protected override IEnumerable AwakeEx()
    {
        // The binding is optional; without it the button keeps its state.
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref energyManager), TryGetService(ref binding));
        button = GetComponent<Button>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Example: a start cost of 5 with 4 energy disables the button, while 5 energy enables it.
        if (binding != null && binding.Data!=null)
            button.interactable = binding.Data.GetFullEnergyCostsToStart(0) <= energyManager.energy;
    }
}
