using UnityEngine;

namespace TordeRel.InAppStore
{
	/// <summary>
	/// Used when the store is switched off: it sells nothing and says so to every request.
	/// </summary>
	public class DisabledInAppStoreImplementation : IInAppStoreImplementation
	{
		private const string DISABLED_IMPLEMENTATION_ID = "Disabled";

		private const string DISABLED_MESSAGE = "In-app store is disabled";

		private readonly InAppStoreImplementationFeatures features = new InAppStoreImplementationFeatures();

		public string GetImplementationID()
		{
			return DISABLED_IMPLEMENTATION_ID;
		}

		/// <summary>
		/// The store is not needed, so null is fine. Reports both initialize and product info as
		/// failed, which keeps purchases blocked.
		/// </summary>
		public void Initialize(InAppStore store)
		{
			if (InAppStore.OnInitialize_Failure != null)
			{
				InAppStore.OnInitialize_Failure(DISABLED_MESSAGE);
			}
			if (InAppStore.OnProductInfoObtain_Failure != null)
			{
				InAppStore.OnProductInfoObtain_Failure(DISABLED_MESSAGE);
			}
		}

		public void DeInitialize()
		{
			// Nothing was opened.
		}

		public void Purchase(InAppStoreProduct product)
		{
			InAppStore.FireProductPurchaseFailed(product, DISABLED_MESSAGE);
		}

		public void ShowGeneralTermsAndConditions()
		{
			Debug.LogWarning(DISABLED_MESSAGE + ": no terms and conditions to show");
		}

		public void RestoreTransactions()
		{
			Debug.LogWarning(DISABLED_MESSAGE + ": no transactions to restore");
		}

		public void UpdateProductInfos()
		{
			if (InAppStore.OnProductInfoObtain_Failure != null)
			{
				InAppStore.OnProductInfoObtain_Failure(DISABLED_MESSAGE);
			}
		}

		public InAppStoreImplementationFeatures GetSupportedFeatures()
		{
			return features;
		}
	}
}
