/*
 * Opens the gamers network leaderboard UI with a null argument on click.
 */
using TordeRel.GamersNetwork;

public class LeaderboardsButton : CSButton
{
	protected override void OnClicked()
	{
		GamersNetwork.ShowLeaderboard(null);
	}
}
