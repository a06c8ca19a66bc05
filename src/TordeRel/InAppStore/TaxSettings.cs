namespace TordeRel.InAppStore
{
	/// <summary>
	/// The tax contained in store prices, used to work out net revenue.
	/// </summary>
	public class TaxSettings
	{
		private readonly float vatPercent;

		private TaxSettings(float vatPercent)
		{
			this.vatPercent = vatPercent;
		}

		/// <summary>
		/// An EU seller's prices include VAT at the given rate, e.g. 19 for 19 %.
		/// </summary>
		public static TaxSettings CreateTaxSettingsForEUSeller(float vatPercent)
		{
			return new TaxSettings(vatPercent);
		}

		/// <summary>
		/// The price without the VAT it includes. Example: 1.19 at 19 % gives 1.00.
		/// </summary>
		public double GetNetRevenue(double price)
		{
			return price * 100.0 / (100.0 + vatPercent);
		}
	}
}
