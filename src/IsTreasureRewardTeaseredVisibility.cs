/*
 * Shows this element only while the bound treasure exists and its rewardTeasered flag is set, and
 * checks again on every service change.
 */
using System.Collections;
using TordeRel;

public class IsTreasureRewardTeaseredVisibility : Visibility 
{
	private IBinding<Treasure> treasureRootBinding;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll
		(
			base.AwakeEx (),
			GetService (ref treasureRootBinding)
		);
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		SetVisible (treasureRootBinding.Data != null && treasureRootBinding.Data.rewardTeasered);
	}
}
