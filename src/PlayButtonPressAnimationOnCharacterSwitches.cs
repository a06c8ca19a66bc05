/*
 * Starts the emerge animation each time the Switch service raises OnCharacterSwitched, subscribing
 * once that service has been obtained.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class PlayButtonPressAnimationOnCharacterSwitches : InitializationBehaviour
{
	Switch buttonSwitch;

	public EmergeVisibilityAnimator anim;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out buttonSwitch));
		buttonSwitch.OnCharacterSwitched += ()=> anim.StartAnimation();
	}
}
