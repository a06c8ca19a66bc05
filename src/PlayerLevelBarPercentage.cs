/*
 * Animates an Image's fill toward the jellies collected this level divided by those needed for the
 * next level. The first service change sets the fill at once, and later changes start a tween from
 * the current fill. The bar is shown full at max level.
 */
using System.Collections;
using TordeRel;
using UnityEngine.UI;
using UnityEngine;

public class PlayerLevelBarPercentage : InitializationBehaviour
{
    private float curTime;
    private float startAnimFillAmount;
    private float endAnimFillAmount;
    private PlayerLevelManager playerLevelManager;
    private Image barImage;
    private bool initialSet;

    /// <summary>
    /// Fraction of the full bar filled per second, so 0.2 fills an empty bar in five seconds.
    /// </summary>
    public float fillRatePerSecondInPercent = 0.2f;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out playerLevelManager));
        barImage = GetComponent<Image>();
    }

    protected override void OnServiceChanged()
    {
        if (!initialSet)
        {
            initialSet = true;
            endAnimFillAmount = (float) playerLevelManager.GetCollectedJelliesThisLevel()/
                                playerLevelManager.GetMaxNeededJelliesForNextLevel();
            barImage.fillAmount = endAnimFillAmount;
        }
        else
        {
            endAnimFillAmount = (float) playerLevelManager.GetCollectedJelliesThisLevel()/
                                playerLevelManager.GetMaxNeededJelliesForNextLevel();
            startAnimFillAmount = barImage.fillAmount;
            curTime = 0;
        }
    }

    void Update()
    {
        // Nothing to fill until AwakeEx has the initialised manager and the image.
        if (barImage == null)
            return;
        if (playerLevelManager != null && !playerLevelManager.IsMaxLevel())
        {
            if (barImage.fillAmount != endAnimFillAmount)
            {
                curTime += Time.deltaTime;
                // The duration is the distance divided by the rate. From 0.2 to 0.6 at 0.2 per
                // second takes 2 seconds, so after 1 second the fill is 0.4. Lerp clamps its
                // factor, so the fill lands exactly on the target, and the else branch then resets
                // the timer.
                barImage.fillAmount = Mathf.Lerp(startAnimFillAmount, endAnimFillAmount,
                    curTime/(Mathf.Abs(endAnimFillAmount - startAnimFillAmount)/fillRatePerSecondInPercent));
            }
            else
            {
                curTime = 0;
            }
        }
        else
        {
            barImage.fillAmount = 1;
        }
    }
}
