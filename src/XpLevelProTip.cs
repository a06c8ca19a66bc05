/// <summary>
/// Marker tip type; ProTipManager offers one until the player reaches max level.
/// </summary>
public class XpLevelProTip : ProTip
{
}
