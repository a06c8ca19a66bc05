/*
 * Sends the Tracker's analytics to GameAnalytics. Initialize finds the running platform among
 * those the settings hold keys for and starts a session with that platform's game and secret keys;
 * it logs a warning and starts no session if the platform has no keys. Events, purchases and
 * resources are then forwarded as they arrive, and resources carry a flag telling received from
 * spent.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;

namespace TordeRel.Tracker
{
	/// <summary>
	/// Analytics through GameAnalytics, with the keys its settings hold for the running platform.
	/// </summary>
	public class GameAnalyticsTrackerImplementation : MonoBehaviour, ITrackerImplementation
	{
		void ITrackerImplementation.Initialize()
		{
			var settings = GameAnalytics.SettingsGA;
			// The match is by the name of Application.platform, so the settings must list the
			// platform under that same name.
			var platformIdx = settings.GetAvailablePlatforms().IndexOf(p => p == Application.platform.ToString());
			if (platformIdx < 0)
			{
				Debug.LogWarning("GameAnalytics: no keys for " + Application.platform);
				return;
			}
			GameAnalytics.StartSession(settings.GetGameKey(platformIdx), settings.GetSecretKey(platformIdx));
		}

		void ITrackerImplementation.Deinitialize()
		{
			// The check is needed because Deinitialize also runs when no session was started, such
			// as after the warning above.
			if (GameAnalytics.isSessionRunning)
			{
				GameAnalytics.EndSession();
			}
		}

		void ITrackerImplementation.TrackEvent(string eventName, Dictionary<string, string> parameters)
		{
			GameAnalytics.SendEvent(eventName, parameters);
		}

		void ITrackerImplementation.TrackPurchase(string currencyCode, int revenueInCents, string itemType,
			string itemId, string cartType, string receipt, string signature, Dictionary<string, string> parameters)
		{
			GameAnalytics.SendPurchase(currencyCode, revenueInCents, itemType, itemId, cartType, receipt, signature,
				parameters);
		}

		void ITrackerImplementation.TrackResourceReceived(string type, float amount, string location)
		{
			// true marks the resource as received; TrackResourceSpent passes false.
			GameAnalytics.SendResource(true, type, amount, location);
		}

		void ITrackerImplementation.TrackResourceSpent(string type, float amount, string location)
		{
			GameAnalytics.SendResource(false, type, amount, location);
		}
	}
}
