using System;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;
using TordeRel;
using TordeRel.Math;

/// <summary>
/// Should be attached to the ingame camera game object.
/// 
/// Use this to init the camera and define its boundaries, which has to be done via LevelRect
/// </summary>
[ExecuteInEditMode]
public class CameraMover : InitializationBehaviour
{
    /// Camera to center maze in.
    /// If not set, uses Camera.main
    public Camera cam;

    LevelRect _activeRect;

    Transform _target;

    /// <summary>
    /// Defines if the camera should center in on the y axis, when CalculateCameraParameter detects that 
    /// the activeLevelRect is smaller than the camera frustum
    /// </summary>
    public bool centerCamWhenRectSmaller = false;

    // min y position that is allowed for the camera center
    float camYMin;

    // max y position that is allowed for the camera center
    float camYMax;

    // X coordinate the camera is tracking
    float camX;

    /// X coordinate at which the last tracking started (if tracking is currently ongoing)
    float oldCamX;
	
	/// Defines at what speed the camera follows the target in x direction
	[Range(1f, 20f)]
	public float followSpeed = 1f;

    /// <summary>
    /// We calculate the clip plane at around the active level rect and add this offset onto it
    /// </summary>
    [Range(0f, 10f)]
    public float nearClipPlaneOffsetFromPlane = 2;

    /// <summary>
    /// We calculate the clip plane at around the active level rect and add this offset onto it
    /// </summary>
    [Range(0f, 10f)]
    public float farClipPlaneOffsetFromPlane = 2;
    
    /// <summary>
    /// Starts at infinity so no x blend runs until ActiveRect switches from one rect to another;
    /// setting it to 0 starts a blend.
    /// </summary>
    float curCamXLerpTime = float.PositiveInfinity;

    /// <summary>
    /// Seconds the x blend takes to move from the old rect centre to the new one; must stay above
    /// zero, since it divides the blend progress.
    /// </summary>
    public float camXLerpTime = 1f;

    public LevelRect ActiveRect
    {
        get
        {
            return _activeRect;
        }

        set
        {
            // The first rect assigned snaps camX to its centre; later changes blend from the
            // current camX instead of jumping.
            if (_activeRect != value)
            {
                if (_activeRect == null)
                {
                    // Centre x in world space: rect at x = 2, width 6 on a transform at 10 gives
                    // 10 + 2 + 3 = 15.
                    camX = value.transform.position.x + value.Rect.x + value.Rect.width / 2f;
                }
                else
                {
                    oldCamX = camX;
                    curCamXLerpTime = 0;
                }
                _activeRect = value;
                // Applies the new rect in the same frame instead of waiting for the next Update.
                Update();
                SetChanged();
            }
        }
    }

    Transform target
    {
        get
        {
            // Searches the scene while no CharacterPhysics has been found, so this can run every
            // frame until a character exists.
            if (_target == null)
            {
                var charController = FindObjectOfType<CharacterPhysics>();
                if (charController == null)
                {
                    _target = null;
                }
                else
                {
                    _target = charController.transform;
                }
            }

            return _target;
        }
    }

    /// <summary>
    /// Provide direct access to the camera position. Can be accessed for initialization purposes 
    /// even if CameraMover is not fully initialized yet.
    /// </summary>
    public Vector3 cameraPosition
    {
        get
        {
            return cam.transform.position;
        }
    }
    
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        if (cam == null)
        {
            cam = Camera.main;
        }

        Update();
    }

    /// <summary>
    /// Under ExecuteInEditMode this also runs in the editor, so the camera keeps fitting the rect
    /// while editing.
    /// </summary>
    void Update()
    {
        if (cam == null)
        {
            return;
        }

        RecalculateCamPos();
        SetChanged();
    }

    public void RecalculateCamPos( bool forceInstant = false )
    {
        if (target != null && ActiveRect != null)
        {
            // Moves a fraction followSpeed * deltaTime of the gap to the target each frame; the x
            // it sets is overwritten by camX in CalculateCameraParameter, so only y follows the
            // player.
            cam.transform.position = cam.transform.position.XY() + (target.transform.position.XY() - cam.transform.position.XY()) * followSpeed * Time.deltaTime;
            // The blend runs while the elapsed time is at most camXLerpTime; Lerp clamps the last
            // step, which can overshoot to a ratio above 1.
            if (curCamXLerpTime <= camXLerpTime)
            {
                curCamXLerpTime += Time.deltaTime;
                camX = Mathf.Lerp(oldCamX, ActiveRect.transform.position.x + ActiveRect.Rect.xMin + ActiveRect.Rect.width / 2f, curCamXLerpTime / camXLerpTime);
            }
        }
        // Runs even without a target so the view is fitted to the rect before the character
        // exists.
        CalculateCameraParameter();
    }

    public bool CharacterIsInCamFrustum()
    {
        // Assumes a target exists; with no CharacterPhysics in the scene this throws.
        Vector2 pos = cam.WorldToScreenPoint(target.transform.position);

        return pos.x > 0 && pos.y > 0 &&
                pos.x < Screen.width && pos.y < Screen.height;
    }

    /// <summary>
    /// Fits the view width exactly to the rect width and clamps the camera centre's y so the view
    /// stays inside the rect's height.
    /// </summary>
    void CalculateCameraParameter()
    {
        if (ActiveRect == null)
        {
            return;
        }

        if (!cam.orthographic)
        {
            // Calculate the vertical field of view using the assumption that the field of view is by definition the
            // horizontal one, that the screens height is just a multiple of the width and the aspect
            // formula from here: http://en.wikipedia.org/wiki/Field_of_view_in_video_games
            float horizontalFov = cam.fieldOfView * Mathf.Deg2Rad;
            // Treats cam.fieldOfView as horizontal and widens it by the aspect; at 60 degrees and
            // aspect 16/9 this gives about 91.5 degrees.
            float angleXInRadians = 2.0f * Mathf.Atan(Mathf.Tan(horizontalFov / 2.0f) * cam.aspect);
            float angleX = Mathf.Rad2Deg * angleXInRadians;
            // Distance at which the view spans the rect width: width 10 with an 90 degree angle
            // needs 5 / tan(45) = 5 units.
            float distance = (ActiveRect.Rect.width / 2.0f) / Mathf.Tan(angleX / 2 * Mathf.Deg2Rad);
            float xtan = Mathf.Tan(horizontalFov / 2) * distance;

            // The lowest centre y that keeps the bottom of the view at or above the rect bottom.
            camYMin = ActiveRect.transform.position.y + ActiveRect.Rect.yMin + xtan;
            camYMax = ActiveRect.transform.position.y + ActiveRect.Rect.yMax + -xtan;

            // The rect is shorter than the view; centred or aligned to the bottom depending on
            // centerCamWhenRectSmaller.
            if (camYMin > camYMax)
            {
                // we cannot fulfill the requirements to the whole height of the camera rect, so just take the center
                cam.transform.position = new Vector3(camX, centerCamWhenRectSmaller ?
                                                        camYMin + (camYMax - camYMin) / 2f :
                                                        camYMin,
                                                     ActiveRect.transform.position.z - distance);
            }
            else
            {
                cam.transform.position = new Vector3(camX, Mathf.Min(Mathf.Max(cam.transform.position.y, camYMin), camYMax), ActiveRect.transform.position.z - distance);
            }

            // Clip planes bracket the rect plane by the offsets; the near plane is kept above 0.01
            // so it stays positive when the offset exceeds the distance.
            cam.nearClipPlane = Mathf.Max(0.01f, distance - nearClipPlaneOffsetFromPlane);
            cam.farClipPlane = distance + farClipPlaneOffsetFromPlane;
        }
        else
        {
            // Half the view height for which the view width equals the rect width: width 16 with
            // aspect 2 gives size 4.
            cam.orthographicSize = ActiveRect.Rect.width / cam.aspect / 2.0f;

            camYMin = ActiveRect.transform.position.y + ActiveRect.Rect.yMin + cam.orthographicSize;
            camYMax = ActiveRect.transform.position.y + ActiveRect.Rect.yMax - cam.orthographicSize;

            if (camYMin > camYMax)
            {
                // we cannot fulfill the requirements to the whole height of the camera rect, so just take the center
                cam.transform.position = new Vector3(camX,
                                                     centerCamWhenRectSmaller ?
                                                        camYMin + (camYMax - camYMin) / 2f :
                                                        camYMin,
                                                     ActiveRect.transform.position.z - nearClipPlaneOffsetFromPlane);
            }
            else
            {
                cam.transform.position = new Vector3(camX, Mathf.Min(Mathf.Max(cam.transform.position.y, camYMin), camYMax), ActiveRect.transform.position.z - nearClipPlaneOffsetFromPlane);
            }
            cam.nearClipPlane = 0.01f;
            // The camera sits nearClipPlaneOffsetFromPlane in front of the rect, so the far plane
            // lies farClipPlaneOffsetFromPlane behind it.
            cam.farClipPlane = nearClipPlaneOffsetFromPlane + farClipPlaneOffsetFromPlane;
        }
    }

    /// <summary>
    /// Draws the current view's top and bottom edges clipped to the rect's x range, plus markers on
    /// the rect's x.
    /// </summary>
    void OnDrawGizmos()
    {
        if (cam == null)
        {
            return;
        }

        if (ActiveRect == null)
        {
            // degrade gracefully
            return;
        }

        if (!cam.orthographic)
        {
            // http://forum.unity3d.com/threads/45997-Vertical-FOV-finding
            float horizontalFov = cam.fieldOfView * Mathf.Deg2Rad;
            float angleXInRadians = 2.0f * Mathf.Atan(Mathf.Tan(horizontalFov / 2.0f) * cam.aspect);
            float angleX = Mathf.Rad2Deg * angleXInRadians;
            float distance = (ActiveRect.Rect.width / 2.0f) / Mathf.Tan(angleX / 2 * Mathf.Deg2Rad);
            float xtan = Mathf.Tan(horizontalFov / 2) * distance;

            float bottomY = (cam.transform.position + new Vector3(0, -xtan, distance)).y;
            float topY = (cam.transform.position + new Vector3(0, xtan, distance)).y;

            Gizmos.color = Color.blue;
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, topY, 
                                        ActiveRect.transform.position.z), 
                            new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, topY, 
                                        ActiveRect.transform.position.z));
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, topY, 
                                        ActiveRect.transform.position.z), 
                            new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, bottomY, 
                                        ActiveRect.transform.position.z));
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, bottomY, 
                                        ActiveRect.transform.position.z), 
                            new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, bottomY, 
                                        ActiveRect.transform.position.z));
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, bottomY, 
                                        ActiveRect.transform.position.z), 
                            new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, topY, 
                                        ActiveRect.transform.position.z));
            
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(new Vector3(ActiveRect.transform.position.x, bottomY, 
                                          ActiveRect.transform.position.z), 0.05f);
            Gizmos.DrawSphere(new Vector3(ActiveRect.transform.position.x, topY, 
                                          ActiveRect.transform.position.z), 0.05f);
        }
        else
        {
            float oSize = cam.orthographicSize;

            float bottomY = (cam.transform.position + new Vector3(0, -oSize, nearClipPlaneOffsetFromPlane)).y;
            float topY = (cam.transform.position + new Vector3(0, oSize, nearClipPlaneOffsetFromPlane)).y;
            

            Gizmos.color = Color.blue;
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, topY, 
                                        ActiveRect.transform.position.z), 
                            new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, topY, 
                                        ActiveRect.transform.position.z));
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, topY, 
                                        ActiveRect.transform.position.z), 
                            new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, bottomY, 
                                        ActiveRect.transform.position.z));
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, bottomY, 
                                        ActiveRect.transform.position.z), 
                            new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, bottomY, 
                                        ActiveRect.transform.position.z));
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, bottomY, 
                                        ActiveRect.transform.position.z), 
                            new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, topY, 
                                        ActiveRect.transform.position.z));
            
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(new Vector3(ActiveRect.transform.position.x, bottomY, 
                                          ActiveRect.transform.position.z), 0.05f);
            Gizmos.DrawSphere(new Vector3(ActiveRect.transform.position.x, topY, 
                                          ActiveRect.transform.position.z), 0.05f);
        }
    }
}
