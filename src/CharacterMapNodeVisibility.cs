using TordeRel;
using System.Collections;
using UnityEngine;

public class CharacterMapNodeVisibility : Visibility
{
    //Responsibilities:
    //Controlling the visibility of the character map nodes.

    //Data:
    RectTransform rt;

    //Services:
    private IBinding<TargetInfo> selectedTargetBinding;
    private VanishVisibilityAnimator vanishVisibilityAnimator;
    private LevelButtonsCreator lbc;
    private TargetInfo previousTarget;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(ref this.selectedTargetBinding),
            GetService(ref this.vanishVisibilityAnimator),
            GetService(ref this.lbc)
            );
        rt = GetComponent<RectTransform>();
    }

    //Behaviour
    //No behaviour that works on registered services
    //Just behaviour that works on local values
    protected override void OnBeforeBindingChanged()
    {
        base.OnBeforeBindingChanged();
        // Captured before the binding changes, so OnServiceChanged can tell a new target from the
        // same target being set again.
        this.previousTarget = this.selectedTargetBinding.Data;
    }


    //Behaviour safeguarded
    //Something that depends on something like a Binding or a service has changed
    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (this.selectedTargetBinding.Data != null)
        {
            // && binds tighter than ||, so a change in lbc alone hides and repositions the node
            // even when the target is unchanged.
            if (HasChanged(this.selectedTargetBinding) &&
                this.previousTarget != this.selectedTargetBinding.Data ||
                HasChanged(lbc))
            {
                // if the new selected target is the barrier I want to guarantee that the visibility constructor doesn't work
                if (this.selectedTargetBinding.Data.GetTargetType() != TargetInfo.TargetType.BARRIER &&
                    this.selectedTargetBinding.Data.GetTargetType() != TargetInfo.TargetType.REWARD)
                {
                    // subscribe to the mini-animation that will go after the selection such that we can build the dot only after that
                    this.vanishVisibilityAnimator.OnNextAnimationEnded += SetVisibleTrue;
                    // The node stays hidden until the vanish animation ends, then SetVisibleTrue
                    // moves it and shows it again.
                    SetVisible(false);
                }
            }
        }

    }

    /// <summary>
    /// Position is set before SetVisible(true), so the node is shown at the new target's canvas
    /// position.
    /// </summary>
    public void SetVisibleTrue()
    {
        // visbility here is turned on from off, and the fact that it was at 0,0 should let it work later
        rt.anchoredPosition = lbc.getCanvasPositionOfTargetNode(selectedTargetBinding.Data);
        SetVisible(true);
    }
}
