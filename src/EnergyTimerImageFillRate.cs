/*
 * Mirrors the energy manager's progress toward the next energy onto an image's fill amount, polled
 * every frame.
 */
using TordeRel;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EnergyTimerImageFillRate : InitializationBehaviour
{
    //Services:
    private EnergyManager eManager;
    private Image image;
    /// <summary>
    /// Starts at 0, so an initial percent of exactly 0 is never written and the image keeps its
    /// authored fill.
    /// </summary>
    private float previousPercentTimeTillNextEnergy;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            GetService(ref this.eManager)
        );
        image = GetComponent<Image>();
    }

    private void Update()
    {
        float curPercent = eManager.percentTimeTillNextEnergy;
        if (curPercent != previousPercentTimeTillNextEnergy)
        {
            image.fillAmount = curPercent;
            previousPercentTimeTillNextEnergy = curPercent;
        }
    }
}
