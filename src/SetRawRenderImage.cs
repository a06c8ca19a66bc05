/*
 * After the base setup, waits until OnRenderImageAction has created its shared render texture,
 * then shows that texture on this object's RawImage and enables it.
 */
using TordeRel;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SetRawRenderImage : InitializationBehaviour
{
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        while (OnRenderImageAction.targetTexture == null)
            yield return null;

        var rawImage = GetComponent<RawImage>();
        rawImage.texture = OnRenderImageAction.targetTexture;
        rawImage.enabled = true;
    }
}
