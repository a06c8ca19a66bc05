/*
 * Holds one banner request on the shared enabler while this object is enabled and releases it when
 * disabled. The enabler counts these requests, so several such objects share one ad; without an
 * enabler both steps are skipped.
 */
using System.Collections;
using TordeRel;

public class AdBanner : InitializationBehaviour
{
    private AdBannerEnabler adBannerEnabler;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), TryGetService(out adBannerEnabler)); // may not exist
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        if (adBannerEnabler != null)
        {
            adBannerEnabler.RequestBanner();
        }
    }

    protected override void OnDisableEx()
    {
        if (adBannerEnabler != null)
        {
            adBannerEnabler.ReleaseBanner();
        }
        base.OnDisableEx();
    }
}
