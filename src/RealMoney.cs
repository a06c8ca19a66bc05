/// <summary>
/// A price in real money. The store replaces the configured value, formatted price and currency code with the ones it
/// reports once it knows them.
/// </summary>
public class RealMoney
{
	public double Value { get; set; }

	/// <summary>
	/// The price as shown to the player, e.g. "D 1.99".
	/// </summary>
	public string formattedPrice;

	public string currencyCode;

	public RealMoney(double value, string formattedPrice, string currencyCode)
	{
		Value = value;
		this.formattedPrice = formattedPrice;
		this.currencyCode = currencyCode;
	}

	public override string ToString()
	{
		return formattedPrice;
	}
}
