/*
 * Shows the first additional data value of the bound reward. When there is no reward or no data,
 * the text is empty.
 */
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevelFromRewardDataText : UIText<IBinding<Reward>>
{
	private GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder(16);

	protected override string GetText(IBinding<Reward> service)
	{
		sb.Length = 0;

		if (service.Data != null && service.Data.additionalData.Count > 0)
			sb.Append(service.Data.additionalData[0].ToString());

		return sb.ToString();
	}
}
