using CsvHelper;

/// <summary>
/// One row of the rewarded video table: for which purpose, how many views before a cooldown and how long it lasts.
/// </summary>
public class RewardedVideoConfiguration
{
	public readonly RewardedVideoManager.PlayVideoFor playVideoFor;

	/// <summary>
	/// Views before a cooldown starts; -1 (also when the column is missing) means no limit.
	/// </summary>
	public readonly int count = -1;

	/// <summary>
	/// The cooldown in seconds.
	/// </summary>
	public readonly float waitTime;

	public RewardedVideoConfiguration(CsvReader csvReader)
	{
		csvReader.SafeTryGetEnum("PlayVideoFor", out playVideoFor);
		csvReader.SafeTryGetField("Count", ref count);
		csvReader.SafeTryGetField("WaitTime", out waitTime);
	}
}
