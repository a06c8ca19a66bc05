/*
 * Visibility that turns on only when the bound level target info is present and has zero
 * ungathered rewards.
 */
using System.Collections;
using TordeRel;

public class AllItemsInLevelFoundVisibility : Visibility
{
	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), base.GetService(ref this.levelTargetInfoBinding, null, false, true));
		yield break;
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// A null binding value hides the object rather than throwing.
		this.SetVisible(this.levelTargetInfoBinding.Data != null && this.levelTargetInfoBinding.Data.GetUngatheredRewardCount() == 0);
	}

	private IBinding<LevelTargetInfo> levelTargetInfoBinding;
}
