/*
 * Button that, when clicked while enabled, either restores a layer's previous state from
 * LayerManager's stack or sets the layer to the configured state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TordeRel
{
    public class LayerButton : CSButton
    {
        [SerializeField]
        string layer = string.Empty;

        [SerializeField]
        string state = string.Empty;

        private LayerManager layerManager;

		public bool getLayerFromStack;
		public bool addOldLayerToStack;

        protected override IEnumerable AwakeEx()
        {
            yield return this.WaitAll(base.AwakeEx(), 
				this.GetService<LayerManager>(ref this.layerManager));
        }

        protected override void OnClicked()
        {
            if (this.enabled)
            {
				// The stack path wins and ignores the state field; addOldLayerToStack only matters
				// for the direct set.
				if (this.getLayerFromStack) {
					layerManager.SetFromStack (layer);
				} else {
					this.layerManager.Set (this.layer, this.state, addOldLayerToStack);
				}
            }
        }
    }
}
