/*
 * Forwards each PremiumOffset event of PremiumProfile to the OnValueChanged handler inherited from
 * ValueChangedEffect while the component is enabled.
 */
using System.Collections;

public class PremiumChangedEffect : ValueChangedEffect
{
    private PremiumProfile coinProfile;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), base.GetService<PremiumProfile>(ref this.coinProfile));
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        this.coinProfile.PremiumOffset += this.OnValueChanged;
    }

    protected override void OnDisableEx()
    {
        // Skips unsubscribing when the profile was never obtained. The handler is removed before
        // the base disable runs.
        if (this.coinProfile != null)
        {
            this.coinProfile.PremiumOffset -= this.OnValueChanged;
        }
        base.OnDisableEx();
    }
}
