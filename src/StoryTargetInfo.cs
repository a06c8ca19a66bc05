/// <summary>
/// Map target for a story step with no data beyond its base; it reports STORY and holds no
/// trophies, so it always counts zero.
/// </summary>
public class StoryTargetInfo : TargetInfo
{
    public StoryTargetInfo(PackageInfo packageInfo, string name, TargetInfo[] preLevels, string pathName, float pathPositionBias) : 
        base(packageInfo, name, preLevels, pathName, pathPositionBias)
    {
    }

    public override TargetInfo.TargetType GetTargetType()
    {
        return TargetInfo.TargetType.STORY;
    }
	
	public override int GetCollectedTrophiesCount(ATrophy.TrophyClass trophyClass)
	{
		return 0;
	}
}
