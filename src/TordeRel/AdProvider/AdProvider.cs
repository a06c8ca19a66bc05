using System;
using UnityEngine;

namespace TordeRel.AdProvider
{
	/// <summary>
	/// The game's access to ads. The networks are the IAdProviderImplementation components on this
	/// game object, in component order: the first one shows the banner, the first one that has an
	/// interstitial shows it, and the first one with a loaded rewarded video plays it. Without an
	/// AdProvider in the scene no ads are shown and no rewarded video is available.
	/// </summary>
	public class AdProvider : SingletonMonoBehaviour<AdProvider>
	{
		public enum RewardedVideoEvent
		{
			/// <summary>The video was watched to its end.</summary>
			Finished,
			/// <summary>The video was closed; the reward may still arrive after this.</summary>
			Closed,
			Error
		}

		public static Action<IAdProviderImplementation> OnRewardedVideoAvailable;
		public static Action<PlayerReward> OnRewardPlayer;
		public static Action<IAdProviderImplementation, RewardedVideoEvent> OnRewardedVideoEvent;

		private IAdProviderImplementation[] _implementations;
		private bool isBannerShown;

		/// <summary>Read when first needed, so the statics work before this object's Awake.</summary>
		private IAdProviderImplementation[] implementations
		{
			get
			{
				if (_implementations == null)
				{
					_implementations = GetComponents<IAdProviderImplementation>();
				}
				return _implementations;
			}
		}

		public static bool isRewaredVideoAvailable
		{
			get
			{
				return DoesInstanceExist() && Instance.GetRewardedVideoImplementation() != null;
			}
		}

		/// <summary>
		/// Shows the banner; it stays until HideBanner. Repeated calls while it is shown do nothing.
		/// </summary>
		public static void ShowBanner()
		{
			if (!DoesInstanceExist())
			{
				return;
			}
			var provider = Instance;
			if (provider.isBannerShown || provider.implementations.Length == 0)
			{
				return;
			}
			provider.isBannerShown = true;
			provider.implementations[0].ShowBanner();
		}

		/// <summary>
		/// Hides the banner. Callers may call it every frame: only a shown banner is hidden.
		/// </summary>
		public static void HideBanner()
		{
			if (!DoesInstanceExist())
			{
				return;
			}
			var provider = Instance;
			if (!provider.isBannerShown)
			{
				return;
			}
			provider.isBannerShown = false;
			provider.implementations[0].HideBanner();
		}

		public static void ShowFullscreenAd(AdLocation location)
		{
			if (!DoesInstanceExist())
			{
				return;
			}
			foreach (var implementation in Instance.implementations)
			{
				if (implementation.ShowInterstitial(location))
				{
					return;
				}
			}
		}

		/// <summary>
		/// Plays a rewarded video; the outcome comes through OnRewardPlayer and OnRewardedVideoEvent.
		/// Without a loaded video nothing is played.
		/// </summary>
		public static void ShowRewardedVideo(AdLocation location)
		{
			if (!DoesInstanceExist())
			{
				return;
			}
			var implementation = Instance.GetRewardedVideoImplementation();
			if (implementation == null)
			{
				Debug.LogWarning("AdProvider: no rewarded video available for " + location);
				return;
			}
			implementation.ShowRewardedVideo(location);
		}

		private IAdProviderImplementation GetRewardedVideoImplementation()
		{
			foreach (var implementation in implementations)
			{
				if (implementation.isRewardedVideoAvailable)
				{
					return implementation;
				}
			}
			return null;
		}

		public static void FireRewardedVideoAvailable(IAdProviderImplementation implementation)
		{
			if (OnRewardedVideoAvailable != null)
			{
				OnRewardedVideoAvailable(implementation);
			}
		}

		public static void FireRewardPlayer(PlayerReward reward)
		{
			if (OnRewardPlayer != null)
			{
				OnRewardPlayer(reward);
			}
		}

		public static void FireRewardedVideoEvent(IAdProviderImplementation implementation, RewardedVideoEvent videoEvent)
		{
			if (OnRewardedVideoEvent != null)
			{
				OnRewardedVideoEvent(implementation, videoEvent);
			}
		}
	}
}
