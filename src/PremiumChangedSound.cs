/*
 * Plays the spendgems sound when premium currency goes down. It listens to PremiumOffset events of
 * PremiumProfile from enable until disable.
 */
using TordeRel;
using System.Collections;

public class PremiumChangedSound : InitializationBehaviour
{
    private PremiumProfile coinProfile;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), GetService<PremiumProfile>(ref this.coinProfile));
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        this.coinProfile.PremiumOffset += this.OnValueChanged;
    }

    protected override void OnDisableEx()
    {
        if (this.coinProfile != null)
        {
            // The null check skips unsubscribing when AwakeEx never obtained the profile.
            this.coinProfile.PremiumOffset -= this.OnValueChanged;
        }
        base.OnDisableEx();
    }
    
    private void OnValueChanged(int delta)
    {
        // Only negative deltas play the sound: a delta of -10 plays it, while +5 or 0 stays
        // silent.
        if (delta < 0)
        {
            AudioController.Play("spendgems");
        }
    }
}
