/*
 * Condition met as soon as any puzzle treasure reports itself unlocked; with no puzzle treasures
 * it is never met.
 */
using System.Collections;
using TordeRel;

public class PuzzleTileUnlockedProTipRequirement : AProTipRequirement
{
	private TreasureManager treasureManager;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref treasureManager));
	}

	public override bool isRequirementMet()
	{
		for (int i = 0; i < treasureManager.puzzleTreasures.Count; i++)
		{
			if (treasureManager.puzzleTreasures[i].IsUnlocked())
			{
				return true;
			}
		}
		return false;
	}
}
