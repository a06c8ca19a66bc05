/*
 * Button that shows a fullscreen ad for the drive-to-build-mode location when clicked.
 */
using TordeRel.AdProvider;

public class DriveToBuildModeInterstitialAdButton : CSButton
{
    protected override void OnClicked()
    {
        AdProvider.ShowFullscreenAd(AdLocation.DriveToBuildmode);
    }
}
