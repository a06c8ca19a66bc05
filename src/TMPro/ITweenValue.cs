using UnityEngine;


namespace TMPro
{
    /// <summary>
    /// Interface which Tween classes need to inherit from to be compatible with the TweenRunner.
    /// </summary>
    internal interface ITweenValue
    {
        void TweenValue(float floatPercentage);
        /// <summary>
        /// When true the tween uses unscaled time, so a zero timeScale does not freeze it.
        /// </summary>
        bool ignoreTimeScale { get; }
        float duration { get; }
        bool ValidTarget();
    }
}
