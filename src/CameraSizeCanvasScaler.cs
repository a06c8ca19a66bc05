/*
 * Swaps the CanvasScaler's screen-size scaling to measure the main camera's pixel rectangle, so a
 * camera drawing into part of the screen scales the canvas to that viewport. The three match modes
 * compute the factor from camera size over reference resolution, then apply it together with the
 * reference pixels per unit.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSizeCanvasScaler : CanvasScaler {
    protected override void HandleScaleWithScreenSize() {
        // With no main camera the method returns early and the previous scale factor stays in
        // force.
        if (Camera.main == null || this == null) {
            return;
        }
        Camera mainCamera = Camera.main;
        Rect pixelRect = mainCamera.pixelRect;
        Vector2 screenSize = new Vector2(pixelRect.width, pixelRect.height);
        float factor = 0f;
        switch (m_ScreenMatchMode) {
            case ScreenMatchMode.MatchWidthOrHeight: {
                // The blend is done in log base 2 so that doubling and halving weigh the same; for
                // reference 1080x1920, a 2160x1920 camera and match 0.5 give logs 1 and 0, a blend
                // of 0.5, and a factor of about 1.414.
                float logWidth = Mathf.Log(screenSize.x / m_ReferenceResolution.x, 2f);
                float logHeight = Mathf.Log(screenSize.y / m_ReferenceResolution.y, 2f);
                float logWeighted = Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight);
                factor = Mathf.Pow(2f, logWeighted);
                break;
            }
            // Expand takes the smaller ratio so the whole reference area fits; reference 1080x1920
            // and a 540x1920 camera give min(0.5, 1) = 0.5.
            case ScreenMatchMode.Expand:
                factor = Mathf.Min(
                    screenSize.x / m_ReferenceResolution.x,
                    screenSize.y / m_ReferenceResolution.y
                );
                break;
            // Shrink takes the larger ratio, so that same 540x1920 camera gives 1.
            case ScreenMatchMode.Shrink:
                factor = Mathf.Max(
                    screenSize.x / m_ReferenceResolution.x,
                    screenSize.y / m_ReferenceResolution.y
                );
                break;
        }
        SetScaleFactor(factor);
        SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit);
    }
}
