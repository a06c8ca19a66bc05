/*
 * Condition met when any listed character id is unlocked, or, if the list is empty, when more than
 * one character is unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class CharacterUnlockedProTipRequirement : AProTipRequirement
{
	private CharacterManager characterManager;
	public List<int> characterIds;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref characterManager));
	}

	public override bool isRequirementMet()
	{
		// Example: ids [3, 7] are met once character 3 or 7 appears among the unlocked characters.
		return characterIds.Count == 0 ? characterManager.unlockedCharacters.Count > 1 : characterManager.unlockedCharacters.Exists(x => characterIds.Contains(x.Id));
	}
}
