/*
 * Shows the jellies collected in the current level over the amount needed for the next one, so 12
 * of 30 reads "12/30".
 */
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class PlayerJelliesText : UIText<PlayerLevelManager>
{
	private readonly GarbageFreeStringBuilder garbageFreeStringBuilder = new GarbageFreeStringBuilder(64);

	protected override string GetText(PlayerLevelManager service)
	{
		garbageFreeStringBuilder.Length = 0;
		garbageFreeStringBuilder.Append(service.GetCollectedJelliesThisLevel());
		garbageFreeStringBuilder.Append("/");
		garbageFreeStringBuilder.Append(service.GetMaxNeededJelliesForNextLevel());
		return garbageFreeStringBuilder.ToString();
	}
}
