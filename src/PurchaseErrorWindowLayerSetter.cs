/*
 * Shows the purchase error window on the Windows layer while the purchaser reports an error. Once
 * the error is empty, it restores the layer's previous entry from its stack.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class PurchaseErrorWindowLayerSetter : InitializationBehaviour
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
            // The stack is restored only while the error window is set, so nothing is restored
            // when another window holds the layer.
            if (!string.IsNullOrEmpty(purchaser.error))
            {
                layerManager.Set("Windows", "PurchaseErrorWindow", false);
            }
            else if (layerManager.IsSet("Windows", "PurchaseErrorWindow")
                     && string.IsNullOrEmpty(purchaser.error))
            {
                layerManager.SetFromStack("Windows");
            }
        }
    }
}
