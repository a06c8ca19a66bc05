namespace TordeRel.InAppStore
{
	/// <summary>
	/// A product as the store describes it. Fields, not properties, so readers can fill them
	/// through out arguments.
	/// </summary>
	public class InAppStoreProductInfo
	{
		public string title;
		public string description;
		public string currencySymbol;
		public string currencyCode;
		public string formattedPrice;
		public double price;

		/// <summary>
		/// Coins in the package, when the store knows it; 0 otherwise.
		/// </summary>
		public int amount;

		/// <summary>
		/// What the seller keeps of the price, in the same currency.
		/// </summary>
		public double netRevenue;
	}
}
