using System;
using UnityEngine;


namespace TMPro
{
    /// <summary>
    /// Serializable, so Unity saves both font asset references with the owning object.
    /// </summary>
    [Serializable]
    public struct TMP_FontWeights
    {
        /// <summary>
        /// The typeface to be used with the regular font weight.
        /// </summary>
        public TMP_FontAsset regularTypeface;

        /// <summary>
        /// The typeface to be used with the italic font style.
        /// </summary>
        public TMP_FontAsset italicTypeface;
    }
}
