/*
 * Fills an image by current over maximum energy, recomputed whenever a depended-on service
 * changes.
 */
using TordeRel;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EnergyMaxEnergyImageFillRate : InitializationBehaviour
{
    //Services:
    private EnergyManager eManager;
    private Image image;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            GetService(ref this.eManager)
        );
        image = GetComponent<Image>();
    }


    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // The float cast avoids integer division; e.g. 12 of 10 gives 1.2, clamped to 1.
        image.fillAmount = Mathf.Clamp01((float)eManager.energy / eManager.maximumEnergy);
    }
}
