namespace TordeRel.AdProvider
{
	/// <summary>
	/// One ad network behind the AdProvider, a component on the AdProvider's game object. It reports
	/// loaded rewarded videos, rewards and video events through the AdProvider's Fire methods.
	/// </summary>
	public interface IAdProviderImplementation
	{
		bool isRewardedVideoAvailable { get; }

		void ShowBanner();

		void HideBanner();

		/// <summary>Returns false when the network has no interstitial to show.</summary>
		bool ShowInterstitial(AdLocation location);

		void ShowRewardedVideo(AdLocation location);
	}
}
