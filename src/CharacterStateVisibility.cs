/*
 * Shows or hides this object depending on whether the character's animation state is in visibleOn,
 * checked each time the animation state changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TordeRel;
/// <summary>
/// Activate gameobject if CharacterIngameAnimationStateMachine.State is in specified list.
/// </summary>
public class CharacterStateVisibility : Visibility
{
    public List<CharacterIngameAnimationStateMachine.CharacterVisibilityState> visibleOn;
    CharacterIngameAnimationStateMachine characterAnimState;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref characterAnimState));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(characterAnimState))
        {
            // Stays false when the list is empty or holds no match, so the object is hidden.
            bool visible = false;
            for (int i = 0; i < visibleOn.Count; i++)
            {
                if(visibleOn[i] == CharacterIngameAnimationStateMachine.State)
                {
                    visible = true;
                    break;
                }
            }
            SetVisible(visible);
        }
    }
}
