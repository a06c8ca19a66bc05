namespace TordeRel.AdProvider
{
	/// <summary>
	/// Tells that a network granted the reward of a watched rewarded video. The game decides what the
	/// reward is, so it carries nothing.
	/// </summary>
	public class PlayerReward
	{
	}
}
