/*
 * Hides the IngameTopOverlay entry of the Overlays layer each time the object is enabled, using
 * the LayerManager fetched during AwakeEx.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateTopOverlayOnEnable : InitializationBehaviour {
    private LayerManager layerManager;

    protected override IEnumerable AwakeEx() {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out layerManager)
        );
    }

    protected override void OnEnableEx() {
        base.OnEnableEx();
        // Uses the same three-argument Set call as the other LayerManager users here, with false
        // as its third argument.
        layerManager.Set("Overlays", "IngameTopOverlay", false);
    }
}
