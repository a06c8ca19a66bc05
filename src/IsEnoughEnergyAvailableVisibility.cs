using TordeRel;
using System.Collections;

public class IsEnoughEnergyAvailableVisibility : Visibility
{
    EnergyManager energyManager;
    IBinding<LevelTargetInfo> binding;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref energyManager), TryGetService(ref binding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // With no level binding or no level selected the visibility is left unchanged.
        if (binding != null && binding.Data!=null)
            SetVisible(binding.Data.GetFullEnergyCostsToStart(0) <= energyManager.energy);
    }
}
