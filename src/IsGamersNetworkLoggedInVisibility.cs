/*
 * Polls the gamers network every frame and shows its object only while a player is authenticated.
 * A missing instance means hidden.
 */
using Debug = UnityEngine.Debug;
using TordeRel;
using TordeRel.GamersNetwork;


public class IsGamersNetworkLoggedInVisibility : Visibility
{
	private void Update()
	{
		if (GamersNetwork.Instance != null)
		{
			SetVisible(GamersNetwork.Instance.isPlayerAuthenticated);
		}
		else
		{
			SetVisible(false);
		}
	}
}
