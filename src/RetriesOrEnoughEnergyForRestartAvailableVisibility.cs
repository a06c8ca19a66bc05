/*
 * Shows its object only while a level target is bound and either retries remain or energy at least
 * equals the target's full start cost; otherwise hidden, re-checked on each OnServiceChanged call.
 */
using TordeRel;

public class RetriesOrEnoughEnergyForRestartAvailableVisibility : Visibility
{
	private EnergyManager energyManager;
	private LevelRetries levelRetries;
	private IBinding<LevelTargetInfo> binding;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(),
							 GetService(ref energyManager),
							 GetService(ref levelRetries),
							 GetService(ref binding));
	}
	
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
	
		SetVisible(binding.Data != null &&
				   (levelRetries.RetriesLeft > 0 ||
				   energyManager.energy >= binding.Data.GetFullEnergyCostsToStart()));
	}
}
