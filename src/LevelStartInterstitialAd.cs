/*
 * Shows a level-start fullscreen ad the first time this component is enabled; later enables show
 * nothing.
 */
using TordeRel.AdProvider;

public class LevelStartInterstitialAd : TordeRel.InitializationBehaviour
{
	private bool hasShown;

	protected override void OnEnableEx()
	{
		base.OnEnableEx();
		if (!hasShown)
		{
			AdProvider.ShowFullscreenAd(AdLocation.LevelStart);
			hasShown = true;
		}
	}
}
