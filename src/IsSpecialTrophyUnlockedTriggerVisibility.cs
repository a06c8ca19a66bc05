/*
 * Shows the object only while the selected level's special trophy is unlocked now but was not at
 * level start, and the binding's unlock trigger is set; this is rechecked on every service change.
 */
using System.Collections;

public class IsSpecialTrophyUnlockedTriggerVisibility : TordeRel.Visibility
{
	private SelectedLevelBinding levelInfoBinding;

	protected override IEnumerable AwakeEx()
	{
		yield return TordeRel.InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref levelInfoBinding));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// With no level data, the previous visibility stays.
		if (!(levelInfoBinding.Data == null))
		{
			SetVisible((levelInfoBinding.Data.IsSpecialTrophyUnlocked() && !levelInfoBinding.Data.WasSpecialTrophyUnlockedOnLevelstart()) && levelInfoBinding.SpecialTrophyUnlockTrigger);
		}
	}
}
