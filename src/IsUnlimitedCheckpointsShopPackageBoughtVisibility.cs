/*
 * Mirrors the profile's unlimited-checkpoints purchase flag as visibility, re-read on each service
 * change once the profile service is available.
 */
using System.Collections;
using TordeRel;

public class IsUnlimitedCheckpointsShopPackageBoughtVisibility : Visibility
{
	Profile profile;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(base.AwakeEx(), GetService(out profile));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		SetVisible(profile.unlimitedCheckpointsShopPackageBought);
	}
}
