/*
 * Logs the player out of the gamers network when clicked.
 */
using TordeRel.GamersNetwork;

public class GamersNetworkLogOutButton : CSButton
{
	protected override void OnClicked()
	{
		GamersNetwork.Logout();
	}
}
