/*
 * Shows the energy manager's current energy as text, polling each frame and rewriting the
 * TextMeshPro label only when the value differs from the last one written.
 */
using TordeRel;
using System.Collections;
using TMPro;
using UnityEngine;

public class CurEnergyText : InitializationBehaviour
{
    //Responsibilities:
    //Updating the text showing the value of the current energy.

    //Services:
    private EnergyManager energyManager;
    private TextMeshProUGUI text;

    //Local data:
    int previousEnergy = -1;



    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            GetService(ref this.energyManager)
        );
        text = GetComponent<TextMeshProUGUI>();
    }


    private void Update()
    {
        var currentEnergy = energyManager.energy;
        if (currentEnergy != previousEnergy)
        {
            text.text = currentEnergy.ToString();
            previousEnergy = currentEnergy;
        }
    }
}
