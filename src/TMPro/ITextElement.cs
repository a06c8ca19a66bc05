/*
 * Text element exposing its shared material, canvas rebuild and instance id.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TMPro
{
    public interface ITextElement
    {
        Material sharedMaterial { get; }

        void Rebuild(CanvasUpdate update);

        int GetInstanceID();
    }


}
