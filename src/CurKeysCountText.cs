/// <summary>
/// Displays the keys profile's key count, clearing and reusing one string builder on every call.
/// </summary>
public class CurKeysCountText : UIText<KeysProfile>
{
	private GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder(32);

	protected override string GetText(KeysProfile service)
	{
		this.sb.Length = 0;
		this.sb.Append(service.keys);
		return this.sb.ToString();
	}
}
