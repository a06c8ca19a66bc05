/*
 * On a character death, spawns the effect prefab whose type matches the level state manager's last
 * death information and plays death sounds. Each listed prefab is passed to Poolable.Preload when
 * AwakeEx is called, before the base initialization is enumerated.
 */
using TordeRel;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DeathEffectsSpawner : LevelStateListeningInitializationBehaviour
{
	public List<DeathEffect> effects = new List<DeathEffect>();

	protected override IEnumerable AwakeEx ()
	{
		for (int i = 0; i < effects.Count; i++) {
			Poolable.Preload(effects[i].prefab);
		}

		return base.AwakeEx ();
	}

	public override void OnCharacterDies ()
	{
		base.OnCharacterDies ();

		// Only the first entry with a matching type is used, and later duplicates are ignored.
		// With no match, nothing is spawned and no sound plays.
		var deathEffect = effects.FirstOrDefault(x=>x.typeOfDeath == levelStateManager.lastDeathInformation.deathType);
		if(deathEffect != null)
		{
			// The effect keeps facing world forward and turns its up axis to the death normal.
			var rotationOfDec = Quaternion.LookRotation(Vector3.forward, levelStateManager.lastDeathInformation.deathNormal);
			GameObjectHelper.Instantiate(deathEffect.prefab, null, levelStateManager.lastDeathInformation.deathPosition, rotationOfDec);
			// Buzzsaw deaths add a cut sound on top of the two sounds every matched death plays.
			if(deathEffect.typeOfDeath == CharacterDeathInformation.TypeOfDeath.Buzzsaw)
			{
				AudioController.Play("buzzsaw_cut", transform);
			}
			AudioController.Play("death_hit", transform);
			AudioController.Play("death_poof", transform);
		}
	}
}

[System.Serializable]
public class DeathEffect
{
	public CharacterDeathInformation.TypeOfDeath typeOfDeath;
	public GameObject prefab;
}
