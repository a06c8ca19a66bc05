using AdNetworkSdk;
using UnityEngine;

namespace TordeRel.AdProvider
{
	/// <summary>
	/// The ad network behind the AdProvider. It starts the network when it wakes and passes every
	/// loaded rewarded video, reward and end of a video on to the AdProvider.
	/// </summary>
	public class AdNetworkImplementation : MonoBehaviour, IAdProviderImplementation
	{
		[SerializeField]
		private string appKey;

		public bool isRewardedVideoAvailable
		{
			get { return AdNetwork.isRewardedVideoLoaded; }
		}

		private void Awake()
		{
			AdNetwork.RewardedVideoLoaded += OnRewardedVideoLoaded;
			AdNetwork.Start(appKey);
		}

		private void OnDestroy()
		{
			AdNetwork.RewardedVideoLoaded -= OnRewardedVideoLoaded;
		}

		private void OnRewardedVideoLoaded()
		{
			AdProvider.FireRewardedVideoAvailable(this);
		}

		public void ShowBanner()
		{
			AdNetwork.ShowBanner();
		}

		public void HideBanner()
		{
			AdNetwork.HideBanner();
		}

		public bool ShowInterstitial(AdLocation location)
		{
			return AdNetwork.ShowInterstitial(location.ToString());
		}

		public void ShowRewardedVideo(AdLocation location)
		{
			AdNetwork.PlayRewardedVideo(
				location.ToString(),
				() => AdProvider.FireRewardPlayer(new PlayerReward()),
				() => AdProvider.FireRewardedVideoEvent(this, AdProvider.RewardedVideoEvent.Finished),
				() => AdProvider.FireRewardedVideoEvent(this, AdProvider.RewardedVideoEvent.Closed));
		}
	}
}
