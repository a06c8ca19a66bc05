/*
 * Applies configured layer states whenever the level state changes. Each mapping whose level state
 * matches the current one pushes its layers into LayerManager. Both services are fetched in
 * AwakeEx before any change is handled.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

/// <summary>
/// Manipulates the LayerManager depending on the current Level State
/// </summary>

public class LevelStateLayerSetter : InitializationBehaviour
{
    public List<LayerManagerLevelStateMapping> stateMapping;

    private LayerManager layerManager;
    private LevelStateManager levelStateManager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),
            this.GetService<LayerManager>(ref this.layerManager),
            this.GetService<LevelStateManager>(ref this.levelStateManager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (this.HasChanged(this.levelStateManager))
        {
            // Every matching mapping is applied in list order, so if two set the same layer the
            // later one wins. Set is called without stacking the old state.
            this.stateMapping
                .FindAll(x => x.levelState == this.levelStateManager.State)
                .ForEach(x =>
                    {
                        x.layers.ForEach(y =>
                            {
                                this.layerManager.Set(y.layer, y.state);
                            });
                    });
        }
    }
}
