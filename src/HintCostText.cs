/*
 * Displays the "Hint" cost from the configuration as text; First throws when no entry has that id.
 */
using System.Linq;
using TordeRel;

public class HintCostText : UIText<Configuration>
{
	protected override string GetText(Configuration configuration)
	{
		var hintCost = configuration.otherCostConfigurations.First(c => c.id == "Hint");
		return hintCost.cost.ToString();
	}
}
