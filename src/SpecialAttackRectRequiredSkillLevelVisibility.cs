/*
 * Shows or hides its element depending on whether the special attack check's required level equals
 * skillLevel; for example, skillLevel 2 is shown only when the required level is 2.
 */
using UnityEngine;
using System.Collections;

using TordeRel;

public class SpecialAttackRectRequiredSkillLevelVisibility : Visibility
{
	private SpecialAttackRequirementCheck specialAttackCharacterCheck;
	
	public int skillLevel;
	
	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out specialAttackCharacterCheck));
	}
	
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		
		if(HasChanged(specialAttackCharacterCheck))
		{
			SetVisible(specialAttackCharacterCheck.requiredLevel == skillLevel);
		}
	}
}
