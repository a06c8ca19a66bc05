/*
 * Serializable pair naming a layer and the state string it should take.
 */
using System;
namespace TordeRel
{
    [Serializable]
    public class LayerState
    {
        public string layer;
        public string state;

        public LayerState(string layer, string state)
        {
            this.layer = layer;
            this.state = state;
        }
    }
}
