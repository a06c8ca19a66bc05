/*
 * Shows the player level exactly as the manager returns it, without adding one.
 */
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevelText : UIText<PlayerLevelManager>
{
	protected override string GetText(PlayerLevelManager service)
	{
		return service.GetPlayerLevel().ToString();
	}
}
