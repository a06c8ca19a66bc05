/*
 * Shows the purchase-in-progress window on the Windows layer while the purchaser is purchasing.
 * When purchasing ends, it restores the layer's previous entry from its stack.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class PurchaseInProgressWindowLayerSetter : InitializationBehaviour
{
    private LayerManager layerManager;

    private Purchaser purchaser;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out layerManager),
            GetService(out purchaser));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(purchaser, layerManager))
        {
            // The stack is restored only while this window is set, so nothing is restored when
            // another window holds the layer.
            if (purchaser.isPurchasing)
            {
                layerManager.Set("Windows", "PurchaseInProgressWindow", true);
            }
            else if (layerManager.IsSet("Windows", "PurchaseInProgressWindow")
                     && !purchaser.isPurchasing)
            {
                layerManager.SetFromStack("Windows");
            }
        }
    }
}
