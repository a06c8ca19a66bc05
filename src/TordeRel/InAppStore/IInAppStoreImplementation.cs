namespace TordeRel.InAppStore
{
	/// <summary>
	/// A platform's in-app store behind InAppStore. It reports through InAppStore's static
	/// delegates and Fire methods; CsvDebugInAppStoreImplementation shows the expected behaviour.
	/// </summary>
	public interface IInAppStoreImplementation
	{
		string GetImplementationID();

		/// <summary>
		/// Fills the store's products and reports OnInitialize_* and OnProductInfoObtain_*.
		/// </summary>
		void Initialize(InAppStore store);

		void DeInitialize();

		/// <summary>
		/// Ends in FireProductPurchaseSucceeded and a validation result, or in
		/// FireProductPurchaseFailed.
		/// </summary>
		void Purchase(InAppStoreProduct product);

		void ShowGeneralTermsAndConditions();

		void RestoreTransactions();

		void UpdateProductInfos();

		InAppStoreImplementationFeatures GetSupportedFeatures();
	}
}
