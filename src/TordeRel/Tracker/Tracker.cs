using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TordeRel.Tracker
{
	/// <summary>
	/// Sends the game's analytics to every ITrackerImplementation component on this game object. They
	/// are initialised once the InitializationBehaviours before the Tracker on the object are, since
	/// these may set their keys first (PiracyTrackingRouter); from then on isInitialized is true.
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
			StartCoroutine(Initialize());
		}

		private IEnumerator Initialize()
		{
			var components = GetComponents<MonoBehaviour>();
			foreach (var before in components.Take(Array.IndexOf(components, this)).OfType<InitializationBehaviour>())
			{
				while (!before.IsInitialized)
				{
					yield return null;
				}
			}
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
