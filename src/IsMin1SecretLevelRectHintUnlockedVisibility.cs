/*
 * Shows its object when the bound level target info exists and has at least one unlocked secret
 * hint.
 */
using TordeRel;

public class IsMin1SecretLevelRectHintUnlockedVisibility : Visibility
{
	private IBinding<LevelTargetInfo> levelInfoBinding;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref levelInfoBinding));
	}
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// Null data short-circuits, so the hint list is never read.
		SetVisible(levelInfoBinding.Data != null && levelInfoBinding.Data.GetUnlockedLevelSecretHints().Count > 0);
	}
}
