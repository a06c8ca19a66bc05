using System.Collections.Generic;
using FlurrySdk;
using UnityEngine;

namespace TordeRel.Tracker
{
	/// <summary>
	/// Analytics through Flurry. Flurry knows only events, so purchases and resources are sent as the
	/// events Purchase, ResourceReceived and ResourceSpent with their values as fields.
	/// </summary>
	public class FlurryTrackerImplementation : MonoBehaviour, ITrackerImplementation
	{
		/// <summary>Read when the session starts; a change applies from the next Initialize.</summary>
		public string appId;

		void ITrackerImplementation.Initialize()
		{
			Flurry.StartSession(appId);
		}

		void ITrackerImplementation.Deinitialize()
		{
			if (Flurry.isSessionRunning)
			{
				Flurry.EndSession();
			}
		}

		void ITrackerImplementation.TrackEvent(string eventName, Dictionary<string, string> parameters)
		{
			Flurry.LogEvent(eventName, parameters);
		}

		void ITrackerImplementation.TrackPurchase(string currencyCode, int revenueInCents, string itemType,
			string itemId, string cartType, string receipt, string signature, Dictionary<string, string> parameters)
		{
			var fields = new Dictionary<string, string>(parameters)
			{
				{"CurrencyCode", currencyCode},
				{"RevenueInCents", revenueInCents.ToString()},
				{"ItemType", itemType},
				{"ItemId", itemId},
				{"CartType", cartType}
			};
			Flurry.LogEvent("Purchase", fields);
		}

		void ITrackerImplementation.TrackResourceReceived(string type, float amount, string location)
		{
			Flurry.LogEvent("ResourceReceived", ResourceFields(type, amount, location));
		}

		void ITrackerImplementation.TrackResourceSpent(string type, float amount, string location)
		{
			Flurry.LogEvent("ResourceSpent", ResourceFields(type, amount, location));
		}

		private static Dictionary<string, string> ResourceFields(string type, float amount, string location)
		{
			return new Dictionary<string, string>
			{
				{"Type", type},
				{"Amount", amount.ToString()},
				{"Location", location}
			};
		}
	}
}
