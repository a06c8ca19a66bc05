/*
 * Pairs a level state with the layer states to apply for it.
 */
using TordeRel;
using System;
using System.Collections.Generic;

[Serializable]
public class LayerManagerLevelStateMapping
{
    public LevelStateManager.LevelState levelState;
    public List<LayerState> layers;
}
