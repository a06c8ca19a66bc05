/// <summary>
/// Tip about one character; ProTipManager creates one for each character that is not unlocked.
/// </summary>
public class CharacterProTip : ProTip
{
	public Character character;

	public string key;
}
