/*
 * Displays the completion requirement text of the bound treasure.
 */
using TordeRel;

public class TreasureCompletionRequirementText : UIText<IBinding<Treasure>>
{
	protected override string GetText(IBinding<Treasure> service)
	{
		return service.Data.GetCompletionText();
	}
}
