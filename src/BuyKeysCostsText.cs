/*
 * Shows the premium price of a key purchase as a bare number, with no sign in front.
 */
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class BuyKeysCostsText : UIText<Configuration>
{
	private GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder(16);

	protected override string GetText(Configuration service)
	{
		sb.Length = 0;
		sb.Append(service.buyKeysCosts);
		return sb.ToString();
	}
}
