namespace TordeRel.InAppStore
{
	/// <summary>
	/// What an implementation can do. All false unless set.
	/// </summary>
	public class InAppStoreImplementationFeatures
	{
		public bool automaticallyRestoresTransactions;
		public bool canRetrieveProductPrice;
		public bool canRetrieveProductPriceCurrencyCode;
		public bool canRetrieveProductNameAndDescription;
		public bool canRetrieveVirtualCurrencyAmount;
		public bool canUpdateProductInfo;
		public bool supportsSMSInterface;
		public bool supportsShowGeneralTermsAndConditions;
		public bool canFirePurchseFailedEvent;
	}
}
