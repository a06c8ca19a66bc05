/*
 * Shows its object only while the keys profile holds more than zero keys: 1 shows it, 0 or less
 * hides it.
 */
using System.Collections;
using TordeRel;

public class Min1KeyVisibility : Visibility
{
	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), base.GetService(ref this.profile, null, false, true));
		yield break;
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		this.SetVisible(this.profile.keys > 0);
	}

	private KeysProfile profile;
}
