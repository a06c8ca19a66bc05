/*
 * Shows the localized header for the bound reward's type, or empty text when no reward is bound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TordeRel;

public class RewardHeaderText : UIText<IBinding<Reward>> {
	
	private Localizer localizer;
		
	protected override IEnumerable AwakeEx ()
	{
        yield return InitializationBehaviour.WaitAll (
			base.AwakeEx (),
            GetService(ref localizer)
		);		
	}
	
	protected override string GetText (IBinding<Reward> service)
	{
		// The reward type indexes headerLokaStrings to get the localizer key.
		return service.Data == null ? string.Empty : localizer.Text(Reward.headerLokaStrings[service.Data.GetRewardType()]);
	}
}
