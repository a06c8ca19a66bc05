/*
 * Reference-counts banner requests and shows the ad provider's banner only when a request is open,
 * the first three seconds have passed and premium is not owned. Requests made during the delay are
 * counted, and when it ends CheckShowBanner shows the banner if any remain.
 */
using System.Collections;
using TordeRel;
using TordeRel.AdProvider;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

public class AdBannerEnabler : InitializationBehaviour
{
    private int count;
    private Profile profile;
    private CoroutineEx delayBanner;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out profile));
        if (profile.premiumUpgradePurchased)
        {
            AdProvider.HideBanner();
        }
        else
        {
            // Hides the banner as soon as premium is unlocked later; OnDestroyEx removes this
            // handler.
            profile.PremiumVersionUnlocked += AdProvider.HideBanner;
        }
        delayBanner = StartCoroutine(DelayBanner());
    }

    private IEnumerable DelayBanner()
    {
        yield return new WaitForSeconds(3.0f);
        // Cleared before the check, since CheckShowBanner does nothing while a delay is pending.
        delayBanner = null;
        CheckShowBanner();
    }

    protected override void OnDestroyEx()
    {
        if (profile != null)
        {
            profile.PremiumVersionUnlocked -= AdProvider.HideBanner;
        }
        base.OnDestroyEx();
    }

    public void RequestBanner()
    {
        count++;
        CheckShowBanner();
    }

    private void CheckShowBanner()
    {
        if (delayBanner == null)
        {
            if (count > 0 && SingletonMonoBehaviour<AdProvider>.DoesInstanceExist())
            {
                if(!profile.premiumUpgradePurchased)
                AdProvider.ShowBanner();
            }
        }
    }

    public void ReleaseBanner()
    {
        count--;
        CheckHideBanner();
    }

    void CheckHideBanner()
    {
        if (count <= 0 && SingletonMonoBehaviour<AdProvider>.DoesInstanceExist())
        {
            AdProvider.HideBanner();
        }
    }

    /// <summary>
    /// Re-checked every frame, so the banner is kept hidden while the count is zero or below.
    /// </summary>
    private void Update()
    {
        CheckHideBanner();
    }
}
