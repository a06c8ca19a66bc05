/*
 * Shows the object when the selected level's relevant trophies include one of the listed
 * trophyTypes, and hides it when no level is selected.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class IsTrophyInfoNeededForRun : Visibility
{
	private SelectedLevelBinding levelInfo;

	public System.Collections.Generic.List<ATrophy.TrophyType> trophyTypes;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(), GetService(ref levelInfo));
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();

		if (levelInfo.Data == null)
		{
			SetVisible(false);
			return;
		}

		// When a special trophy was unlocked at level start, only the last trophy counts;
		// otherwise any of the first three trophies does.
		if (levelInfo.Data.WasSpecialTrophyUnlockedOnLevelstart())
		{
			SetVisible(trophyTypes.Contains(levelInfo.Data.trophies.Last().getTrophyType()));
		}
		else
		{
			SetVisible(levelInfo.Data.trophies.Take(3).ToList().Exists(x => trophyTypes.Contains(x.getTrophyType())));
		}
	}
}
