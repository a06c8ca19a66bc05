/*
 * Visibility shown only when the bound level has exactly four trophies collected across the Normal
 * and Special classes and every reward gathered; a null level hides it.
 */
using System.Collections;
using TordeRel;

public class IsLevelDone100PercentVisibility : Visibility
{
	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), base.GetService(ref this.levelBinding, null, false, true));
		yield break;
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		bool? visible;
		if (this.levelBinding.Data == null)
		{
			visible = false;
		}
		else
		{
			// The two trophy classes are summed, so 3 Normal plus 1 Special passes while 3 Normal
			// alone fails.
			visible = this.levelBinding.Data.GetCollectedTrophiesCount(ATrophy.TrophyClass.Normal) + this.levelBinding.Data.GetCollectedTrophiesCount(ATrophy.TrophyClass.Special) == 4 && this.levelBinding.Data.GetGatheredRewardCount() == this.levelBinding.Data.GetRewardCount();
		}
		this.SetVisible(visible);
	}

	private IBinding<LevelTargetInfo> levelBinding;
}
