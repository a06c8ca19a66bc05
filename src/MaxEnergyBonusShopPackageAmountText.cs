/// <summary>
/// Builds a label of the form +N MAX from the configured energy shop boost package value, so 5
/// gives "+5 MAX".
/// </summary>
public class MaxEnergyBonusShopPackageAmountText : UIText<Configuration>
{
	private GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder(16);

	protected override string GetText(Configuration configuration)
	{
		this.sb.Length = 0;
		this.sb.Append("+");
		this.sb.Append(configuration.energyShopBoostPackageValue.ToString());
		this.sb.Append(" MAX");
		return this.sb.ToString();
	}
}
