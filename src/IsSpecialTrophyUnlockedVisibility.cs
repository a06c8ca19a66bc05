/*
 * Shows the object exactly when the bound level's special trophy is unlocked, rechecked on every
 * service change; with no level data the previous visibility stays.
 */
using System.Collections;

public class IsSpecialTrophyUnlockedVisibility : TordeRel.Visibility
{
	private TordeRel.IBinding<LevelTargetInfo> levelInfoBinding;

	protected override IEnumerable AwakeEx()
	{
		yield return TordeRel.InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref levelInfoBinding));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (!(levelInfoBinding.Data == null))
		{
			SetVisible(levelInfoBinding.Data.IsSpecialTrophyUnlocked());
		}
	}
}
