using System.Collections.Generic;

namespace TordeRel.Tracker
{
	/// <summary>
	/// One analytics service behind the Tracker, a component on the Tracker's game object. Events
	/// arrive between Initialize and Deinitialize.
	/// </summary>
	public interface ITrackerImplementation
	{
		/// <summary>Starts the session with the current keys.</summary>
		void Initialize();

		void Deinitialize();

		void TrackEvent(string eventName, Dictionary<string, string> parameters);

		/// <summary>receipt and signature are null for stores that give none.</summary>
		void TrackPurchase(string currencyCode, int revenueInCents, string itemType, string itemId, string cartType,
			string receipt, string signature, Dictionary<string, string> parameters);

		void TrackResourceReceived(string type, float amount, string location);

		void TrackResourceSpent(string type, float amount, string location);
	}
}
