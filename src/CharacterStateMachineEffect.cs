/*
 * Spawns effect prefabs on the character when its animation state changes. Each prefab is
 * preloaded through Poolable before initialization waits for services. On each state change, every
 * effect whose visibleOn list holds the new state is instantiated under this transform, so one
 * state can spawn several effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

[Serializable] 
public class CharacterEffect {
    /// <summary>
    /// States on which this effect's prefab is spawned.
    /// </summary>
    public List<CharacterIngameAnimationStateMachine.CharacterVisibilityState> visibleOn;

    public GameObject prefab;
}

/// <summary>
/// Instantiate specified effects at the character position.
/// The given gameobject is as child of the charactr transform.
/// </summary>
public class CharacterStateMachineEffect : Visibility
{
    public CharacterEffect[] characterEffects;
    CharacterIngameAnimationStateMachine characterAnimState;

    protected override IEnumerable AwakeEx()
    {
        for (int i = 0; i < characterEffects.Length; i++)
        {
            Poolable.Preload(characterEffects[i].prefab);
        }

        yield return WaitAll(base.AwakeEx(), GetService(ref characterAnimState));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Effects are spawned only when the animation state service reports a change.
        if (HasChanged(characterAnimState))
        {
            for (int i = 0; i < characterEffects.Length; i++)
            {
                if (characterEffects[i].visibleOn.Contains(CharacterIngameAnimationStateMachine.State))
                {
                    characterEffects[i].prefab.Instantiate(transform);
                }
            }
        }
    }

}
