/*
 * Each frame writes the energy manager's formatted time until the next free energy into a
 * TextMeshPro label.
 */
using TordeRel;
using System;
using System.Collections;
using TMPro;

public class EnergyTimerText : InitializationBehaviour
{
    //Services:
    private EnergyManager energyManager;
    private TextMeshProUGUI text;
    /// <summary>
    /// A fixed template, so the Replace yields the formatted time string unchanged, rebuilt every
    /// frame.
    /// </summary>
    private string template = "{time}";

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            GetService(ref this.energyManager)
        );
        text = GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {
        text.text = template.Replace("{time}", energyManager.timeTillNextFreeEnergyAsFormatedString);
    }
}
