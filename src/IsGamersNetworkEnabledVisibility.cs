/*
 * Hides its object when the configuration service has the gamers network disabled, and
 * re-evaluates this whenever services change.
 */
using System.Collections;

using TordeRel;

public class IsGamersNetworkEnabledVisibility : Visibility
{
	private Configuration configuration;

	protected override IEnumerable AwakeEx()
	{
		return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			GetService(out configuration));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		SetVisible(!configuration.disableGamersNetwork);
	}
}
