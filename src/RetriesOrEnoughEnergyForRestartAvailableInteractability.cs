/*
 * Makes the attached Button interactable only while a level target is bound and either retries
 * remain or current energy covers that target's full start cost, re-evaluated whenever
 * OnServiceChanged runs.
 */
using TordeRel;
using UnityEngine.UI;

public class RetriesOrEnoughEnergyForRestartAvailableInteractability : LevelStateListeningInitializationBehaviour
{
	private EnergyManager energyManager;
	private LevelRetries levelRetries;
	private IBinding<LevelTargetInfo> binding;
	
	private Button button;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(),
							 GetService(ref energyManager),
							 GetService(ref levelRetries),
							 GetService(ref binding));
	
		button = GetComponent<Button>();
	}
	
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		// E.g. 0 retries, energy 5, cost 8: disabled.
		button.interactable = binding.Data != null &&
							  (levelRetries.RetriesLeft > 0 ||
							  energyManager.energy >= binding.Data.GetFullEnergyCostsToStart());
	}
}
