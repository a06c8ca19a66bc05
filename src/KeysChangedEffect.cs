/*
 * Drives the base value-changed effect from the keys profile's KeysOffset event, subscribing in
 * OnEnableEx and unsubscribing in OnDisableEx.
 */
using System.Collections;
using TordeRel;

public class KeysChangedEffect : ValueChangedEffect
{
	protected override IEnumerable AwakeEx()
	{
		return InitializationBehaviour.WaitAll(base.AwakeEx(), base.GetService(ref this.keysProfile, null, false, true));
	}

	protected override void OnEnableEx()
	{
		base.OnEnableEx();
		this.keysProfile.KeysOffset += this.OnValueChanged;
	}

	protected override void OnDisableEx()
	{
		// The null check lets disable pass when the profile was never obtained.
		if (this.keysProfile != null)
		{
			this.keysProfile.KeysOffset -= this.OnValueChanged;
		}
		base.OnDisableEx();
	}

	private KeysProfile keysProfile;
}
