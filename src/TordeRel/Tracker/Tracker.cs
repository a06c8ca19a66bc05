using System.Collections.Generic;

namespace TordeRel.Tracker
{
	/// <summary>
	/// Sends the game's analytics to every ITrackerImplementation component on this game object. They
	/// are initialised when the Tracker wakes, so they must come before it on the object; from then on
	/// isInitialized is true.
	/// Without a Tracker in the scene nothing is sent.
	/// </summary>
	public class Tracker : SingletonMonoBehaviour<Tracker>
	{
		private ITrackerImplementation[] _implementations;

		public bool isInitialized { get; private set; }

		/// <summary>Read when first needed, so the statics work before this object wakes.</summary>
		private ITrackerImplementation[] implementations
		{
			get
			{
				if (_implementations == null)
				{
					_implementations = GetComponents<ITrackerImplementation>();
				}
				return _implementations;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			foreach (var implementation in implementations)
			{
				implementation.Initialize();
			}
			isInitialized = true;
		}

		private void OnDestroy()
		{
			if (!isInitialized)
			{
				return;
			}
			isInitialized = false;
			foreach (var implementation in implementations)
			{
				implementation.Deinitialize();
			}
		}

		public static void TrackEvent(string eventName, Dictionary<string, string> parameters)
		{
			if (!DoesInstanceExist())
			{
				return;
			}
			foreach (var implementation in Instance.implementations)
			{
				implementation.TrackEvent(eventName, parameters);
			}
		}

		public static void TrackPurchase(string currencyCode, int revenueInCents, string itemType, string itemId,
			string cartType, Dictionary<string, string> parameters)
		{
			TrackPurchase_GooglePlay(currencyCode, revenueInCents, itemType, itemId, cartType, null, null, parameters);
		}

		/// <summary>A Google Play purchase, with the receipt and signature that let it be verified.</summary>
		public static void TrackPurchase_GooglePlay(string currencyCode, int revenueInCents, string itemType,
			string itemId, string cartType, string receipt, string signature, Dictionary<string, string> parameters)
		{
			if (!DoesInstanceExist())
			{
				return;
			}
			foreach (var implementation in Instance.implementations)
			{
				implementation.TrackPurchase(currencyCode, revenueInCents, itemType, itemId, cartType, receipt,
					signature, parameters);
			}
		}

		public static void TrackResourceReceived(string type, float amount, string location)
		{
			if (!DoesInstanceExist())
			{
				return;
			}
			foreach (var implementation in Instance.implementations)
			{
				implementation.TrackResourceReceived(type, amount, location);
			}
		}

		public static void TrackResourceSpent(string type, float amount, string location)
		{
			if (!DoesInstanceExist())
			{
				return;
			}
			foreach (var implementation in Instance.implementations)
			{
				implementation.TrackResourceSpent(type, amount, location);
			}
		}
	}
}
