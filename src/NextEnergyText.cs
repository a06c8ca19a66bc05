/*
 * Shows the localized energy timer text, with the formatted time until the next free energy
 * substituted for its {time} placeholder every frame.
 */
using TordeRel;
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class NextEnergyText: InitializationBehaviour
{
    //Services:
    private EnergyManager energyManager;
    private Localizer localizer;
    private TextMeshProUGUI text;
    private string template;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            GetService(ref this.energyManager),
            GetService(ref this.localizer)
        );
        text = GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // Re-reads the template only when the localizer has changed, so Update reuses the cached
        // string each frame.
        if (HasChanged(localizer))
        {
            template = localizer.Text("LC_EnergyTimer");
        }
    }

    private void Update()
    {
        text.text = template.Replace("{time}", energyManager.timeTillNextFreeEnergyAsFormatedString);
    }
}
