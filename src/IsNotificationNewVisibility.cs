/*
 * Shows the object only while the bound tip exists and has not been read, rechecked on every
 * service change.
 */
using TordeRel;
using System.Collections;

public class IsNotificationNewVisibility : Visibility
{
    private IBinding<SerializedTip> tipBinding;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(), GetService(ref tipBinding));
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();

		SetVisible(tipBinding.Data != null && !tipBinding.Data.read);
	}
}
