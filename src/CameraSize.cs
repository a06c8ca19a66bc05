/*
 * Fixes the attached camera's visible width, on wake and again on each enable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraSize : MonoBehaviour {

    private Camera cam;
    public float fixCameraHorizontalOrthographicSize = 3f;

    void Awake()
    {
        cam = GetComponent<Camera>();
        // Half-height is width / 2 / aspect, so width 3 at aspect 1.5 gives size 1.
        cam.orthographicSize = fixCameraHorizontalOrthographicSize / 2f / cam.aspect;
    }

    void OnEnable()
    {
        cam.orthographicSize = fixCameraHorizontalOrthographicSize / 2f / cam.aspect;
    }
}
