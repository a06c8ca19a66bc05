/*
 * Shows its object only while the premium1 balance covers the configured "Hint" cost, checked
 * again on each service change.
 */
using System.Linq;
using TordeRel;

public class IsEnoughCoinsForHintAvailableVisibility : Visibility
{
	private OtherCostConfiguration hintCost;
	private PremiumProfile coins;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		Configuration configuration = null;
		yield return WaitAll(base.AwakeEx(), GetService(ref coins),
			GetService(ref configuration));
		hintCost = configuration.otherCostConfigurations.First(c => c.id == "Hint");
	}
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		// A null hintCost hides the object. With a cost of 50, a balance of 49 hides it and 50
		// shows it.
		SetVisible(hintCost != null && hintCost.cost <= coins.premium1);
	}
}
