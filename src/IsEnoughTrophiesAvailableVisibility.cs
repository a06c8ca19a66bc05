using System.Collections;
using UnityEngine;

public class IsEnoughTrophiesAvailableVisibility : TordeRel.Visibility
{
	public ATrophy.TrophyClass[] classes = new ATrophy.TrophyClass[1];
	private TrophyManager trophyManager;

	private TordeRel.IBinding<BarrierTargetInfo> binding;

	protected override IEnumerable AwakeEx()
	{
		yield return TordeRel.InitializationBehaviour.WaitAll(base.AwakeEx(), GetService<TrophyManager>(ref trophyManager), TryGetService<TordeRel.IBinding<BarrierTargetInfo>>(ref binding));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// The binding is looked up with TryGetService, so it and its Data may be null; visibility is
		// only recalculated when the trophy manager changed.
		if (HasChanged(trophyManager) && binding != null && binding.Data != null)
		{
			// Reaching the cost exactly is enough.
			SetVisible(binding.Data.trophyCost <= trophyManager.getTotalCollectedTrophiesCount(classes));
		}
	}
}
