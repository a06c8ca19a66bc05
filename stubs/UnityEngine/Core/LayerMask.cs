// Stand-in for Unity's UnityEngine.LayerMask over the layer table that the start program sets.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        internal static string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }

        /// <summary>The index of the named layer, or -1.</summary>
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
    }
}
