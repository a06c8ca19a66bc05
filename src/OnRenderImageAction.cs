using System;
using UnityEngine;

/// <summary>
/// Attach this script on all mobile cameras participating in the depth-sorted list for stacking.
/// </summary>
public class OnRenderImageAction : MonoBehaviour
{
    public event Action<RenderTexture, RenderTexture> onRenderImage;

    Camera attachedCamera;

    // The current target texture accounting for all cameras participating in the stacking.
    public static RenderTexture targetTexture;

    void Awake()
    {
        attachedCamera = GetComponent<Camera>();

        if (targetTexture == null)
        {
            // The first camera to wake creates the shared texture at its own pixel size; every
            // later camera reuses it.
            targetTexture = new RenderTexture(attachedCamera.pixelWidth, attachedCamera.pixelHeight, 16, RenderTextureFormat.ARGB32);
        }
    }

    public void RegisterOnRenderImage(Action<RenderTexture, RenderTexture> onRender)
    {
        onRenderImage += onRender;
    }

    public void UnregisterOnRenderImage(Action<RenderTexture, RenderTexture> onRender)
    {
        onRenderImage -= onRender;
    }

    public void OnPreRender()
    {
        if (onRenderImage == null)
        {
            return;
        }

        // Only cameras without their own target draw into the shared texture, and only while a
        // handler is registered.
        if (attachedCamera.targetTexture == null)
            attachedCamera.targetTexture = targetTexture;
    }

    public void OnPostRender()
    {
        if (onRenderImage == null)
        {
            return;
        }

        RenderTexture src = attachedCamera.targetTexture;
        // Cleared every frame so OnPreRender assigns it again. Handlers get one texture as both
        // source and destination, and the null-destination blit then copies it to the screen.
        attachedCamera.targetTexture = null;

        onRenderImage(src, src);
        Graphics.Blit(src, null);
    }
}
