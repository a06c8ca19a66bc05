/*
 * Shows how many keys one purchase grants, with a plus sign in front, so an amount of 5 reads
 * "+5".
 */
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class BuyKeysAmountText : UIText<Configuration>
{
	private GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder(16);

	protected override string GetText(Configuration service)
	{
		sb.Length = 0;
		sb.Append("+");
		sb.Append(service.buyKeysAmount);
		return sb.ToString();
	}
}
