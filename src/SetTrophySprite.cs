/*
 * Places a trophy prefab under this object. The prefab is chosen by the bound trophy's collected
 * state, either as it was at level start or as it is now. It is rebuilt each time the binding
 * changes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class SetTrophySprite : TordeRel.InitializationBehaviour
{
	private TrophyRootBinding binding;

	[FormerlySerializedAs("getSpriteOfLevelStartTrophyState")]
	public bool getPrefabOfLevelStartTrophyState;

	private GameObject instance;

	protected override IEnumerable AwakeEx()
	{
		yield return TordeRel.InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref binding));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// Rebuilds only when the binding itself changed and is bound, so unrelated service changes
		// keep the current instance.
		if (HasChanged(binding) && binding.IsBound)
		{
			if (instance != null)
			{
				// Destroys the old prefab first so that only one instance sits under the
				// transform.
				UnityEngine.Object.Destroy(instance);
			}
			// The flag picks the trophy state stored at level start instead of the current
			// collected state.
			instance = TordeRel.GameObjectHelper.Instantiate(binding.getTrophyPrefab(getPrefabOfLevelStartTrophyState ? binding.Data.alreadyGatheredOnLevelstart : binding.isTrophyAlreadyCollected()), base.transform);
		}
	}
}
