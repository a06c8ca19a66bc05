/*
 * Keeps one child instance of a prefab taken from the bound character, with prefabType choosing
 * which of the character's prefabs is used. AwakeEx gets the character binding first. After that,
 * each service change that touches the binding calls UpdateInstance, which compares the bound Id
 * with the last instantiated Id, destroys the old instance and instantiates the new prefab under
 * this transform.
 */
using TordeRel;
using UnityEngine;
using System.Collections;

public class InstantiateCharacterPrefab : InitializationBehaviour 
{
	private IBinding<Character> characterBinding;

	public PrefabTypeEnum prefabType = PrefabTypeEnum.Selected;

	/// <summary>
	/// -1 means nothing is instantiated, so the first update with any real Id goes ahead.
	/// </summary>
	private int instantiatedCharacterID = -1;

	private GameObject instance;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll (base.AwakeEx (), GetService(ref characterBinding));
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();

		if (HasChanged(characterBinding))
		{
			UpdateInstance();
		}
	}

	private void UpdateInstance()
	{
		// Check whether we have to do anything at all.
		if (characterBinding.Data.Id == instantiatedCharacterID)
		{
			return;
		}

		// Destroy our old prefab, if it exists.
		if (instance != null)
		{
			// Unity's Destroy takes effect at the end of the frame, so the old and new instances
			// exist together briefly.
			Destroy(instance);
			instance = null;
			instantiatedCharacterID = -1;
		}

		// Instantiate the new prefab.
		GameObject prefab = GetPrefab();

		if (prefab != null)
		{
			using (Initializer.Lock())
			{
				instance = prefab.Instantiate(transform);
				// The id is stored only on success. A null prefab leaves -1, so a later update
				// will try again.
				instantiatedCharacterID = characterBinding.Data.Id;
			}
		}
	}

	/// <summary>
	/// Skill and any value without a case fall to default and return null, so UpdateInstance
	/// creates no instance.
	/// </summary>
	private GameObject GetPrefab()
	{
		GameObject prefab = null;
		
		switch (prefabType)
		{
		case PrefabTypeEnum.SelectedLevelNode:
			prefab = characterBinding.Data.selectedLevelNodePrefab;
			break;
		case PrefabTypeEnum.Sticky:
			prefab = characterBinding.Data.stickyPrefab;
			break;
		case PrefabTypeEnum.Fail:
			prefab = characterBinding.Data.failPrefab;
			break;
		case PrefabTypeEnum.Sleeping:
			prefab = characterBinding.Data.sleepingPrefab;
			break;
		case PrefabTypeEnum.Win:
			prefab = characterBinding.Data.winPrefab;
			break;
		case PrefabTypeEnum.Selected:
			prefab = characterBinding.Data.selectedPrefab;
			break;
		case PrefabTypeEnum.SkillMove:
			prefab = characterBinding.Data.skillMovePrefab;
			break;
		case PrefabTypeEnum.Icon:
			prefab = characterBinding.Data.iconPrefab;
			break;
		default:
			break;
		}
		
		return prefab;
	}

	#region PrefabTypeEnum

	public enum PrefabTypeEnum
	{
		Skill = 1,
		SelectedLevelNode = 2,
		Sticky = 3,
		Fail = 4,
		Sleeping = 5,
		Win = 6,
		Selected = 7,
		SkillMove = 9,
		Icon = 10
	}

	#endregion
}
