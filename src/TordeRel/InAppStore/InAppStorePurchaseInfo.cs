namespace TordeRel.InAppStore
{
	/// <summary>
	/// What the store tells about one purchase. Any string may be null where the store has none.
	/// </summary>
	public class InAppStorePurchaseInfo
	{
		public string token;
		public string orderID;
		public string receipt;
		public string signature;

		/// <summary>
		/// True for a purchase made earlier and reported again, which is no new revenue.
		/// </summary>
		public bool restoredPurchase;
	}
}
