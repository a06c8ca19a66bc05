/*
 * Shows its object only while the selected level has at least one reward; when the binding's data
 * is null, the visibility is left as it was.
 */
using System.Collections;

using TordeRel;


public class DoesLevelHaveRewardsDefinedVisibility : Visibility
{
    IBinding<LevelTargetInfo> selectedLevelBinding;
	
    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out selectedLevelBinding));
    }
	
    protected override void OnServiceChanged()
    {
        base.OnServiceChanged ();
		
        if (HasChanged(selectedLevelBinding) && selectedLevelBinding.Data != null)
        {
            SetVisible(selectedLevelBinding.Data.GetRewardCount() > 0);
        }
    }
}
