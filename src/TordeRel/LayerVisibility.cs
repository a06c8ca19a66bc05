/*
 * Shows its object when any listed layer condition holds in LayerManager. It rechecks on enable
 * and whenever a service reports a change.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Sets the visibility of the object via layer manager.
    /// </summary>
    public class LayerVisibility : Visibility
    {
        [SerializeField]
        private List<LayerState> layersOR = new List<LayerState> { new LayerState(string.Empty, LayerVisibility.autoState) };
        private const string autoState = "Auto";
        private LayerManager layerManager;
        private const string notNullState = "NotNull";

        protected override IEnumerable AwakeEx()
        {
            // Placeholders are resolved before waiting on services, so the first visibility check
            // already compares against the object name.
            this.layersOR.ForEach(delegate(LayerState x)
            {
                if (x.state == autoState)
                {
                    x.state = base.gameObject.name;
                }
            });
            yield return this.WaitAll(base.AwakeEx(), this.GetService<LayerManager>(ref this.layerManager, false));
        }

        protected override void OnDisableEx()
        {
            base.OnDestroyEx();
        }


        protected override void OnEnableEx()
        {
            this.IsVisible = null;
            base.OnEnableEx();

            this.CheckNewVisibility();
        }

        protected override void OnServiceChanged()
        {
            base.OnServiceChanged();
            this.CheckNewVisibility();
        }

        private void CheckNewVisibility()
        {
            bool newVisVal = false;

            // Works as an OR over the entries: once one matches, later ones are skipped. NotNull
            // matches any non-empty state. Example: with (Menu, Pause) and (Hud, NotNull), Menu
            // set to Pause makes the object visible without reading Hud. An empty list leaves it
            // hidden.
            this.layersOR.ForEach(x =>
            {
                if (!newVisVal)
                {
                    if (x.state == notNullState)
                    {
                        newVisVal = !this.layerManager.IsSet(x.layer, string.Empty);
                    }
                    else
                    {
                        newVisVal = this.layerManager.IsSet(x.layer, x.state);
                    }
                }
            });
            this.SetVisible(newVisVal);
        }
    }
}
