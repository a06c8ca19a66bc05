/*
 * Shows the object again each time the reward binding changes, after waiting for that binding
 * during startup.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class OnRewardChangedVisibility : Visibility {
	IBinding<Reward> rewardBinding;
  
    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
                base.AwakeEx(),
                GetService(out rewardBinding));
    }
	
	protected override void OnServiceChanged () {
		if(HasChanged(rewardBinding)) {
			// Hides first so the following show starts from a hidden state.
			SetVisible(false);
			SetVisible(true);
		}
	}
}
