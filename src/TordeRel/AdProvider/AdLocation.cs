namespace TordeRel.AdProvider
{
	/// <summary>
	/// Where in the game an ad is asked for; networks receive it as the placement of the ad.
	/// </summary>
	public enum AdLocation
	{
		Initialized,
		LevelStart,
		NextLevel,
		DriveToBuildmode,
		RewardedVideoLevelStart,
		RewardedVideoKey,
		RewardedVideoCheckpoint
	}
}
