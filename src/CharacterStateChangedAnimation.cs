/*
 * Sets the animator bool "trigger" whenever the character animation state machine changes to one
 * of the listed states; ResetTrigger sets it back to false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

/// <summary>
/// Set the trigger for an animator on CharacterIngameAnimationStateMachine.State change.
/// </summary>
public class CharacterStateChangedAnimation : Visibility
{
    public List<CharacterIngameAnimationStateMachine.CharacterVisibilityState> triggerOn;
    CharacterIngameAnimationStateMachine characterAnimState;

    public Animator animator;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref characterAnimState));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // HasChanged limits this to changes of the animation state service, not other services.
        if (HasChanged(characterAnimState) && triggerOn.Contains(CharacterIngameAnimationStateMachine.State))
        {
            animator.SetBool("trigger", true);
        }
    }

    void ResetTrigger()
    {
        animator.SetBool("trigger", false);
    }
}
