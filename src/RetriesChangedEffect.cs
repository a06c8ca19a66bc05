/*
 * Forwards RetriesLeftOffset events of LevelRetries to the OnValueChanged handler inherited from
 * ValueChangedEffect, but only while the component is enabled.
 */
using System.Collections;

public class RetriesChangedEffect : ValueChangedEffect
{
    private LevelRetries levelRetries;


    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), base.GetService<LevelRetries>(ref this.levelRetries));
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        this.levelRetries.RetriesLeftOffset += this.OnValueChanged;
    }

    protected override void OnDisableEx()
    {
        // Skips unsubscribing when the LevelRetries service was never obtained. The base disable
        // still runs after this.
        if (this.levelRetries != null)
        {
            this.levelRetries.RetriesLeftOffset -= this.OnValueChanged;
        }
        base.OnDisableEx();
    }
}
