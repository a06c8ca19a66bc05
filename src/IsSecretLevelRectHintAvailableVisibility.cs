/*
 * Shows its object while the bound level target info exists and reports secret hints still
 * available.
 */
using TordeRel;

public class IsSecretLevelRectHintAvailableVisibility : Visibility
{
	private IBinding<LevelTargetInfo> levelInfoBinding;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref levelInfoBinding));
	}
	protected override void OnServiceChanged()
	{
		// Null data hides it without calling SecretHintsAvailable.
		SetVisible(levelInfoBinding.Data != null && levelInfoBinding.Data.SecretHintsAvailable());
	}
}
