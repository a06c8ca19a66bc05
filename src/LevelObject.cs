/*
 * Stores a 2D local-space box for a scene object and exposes the box's center in world space.
 */
using UnityEngine;

public class LevelObject : MonoBehaviour
{
    [System.Serializable]
    public class Bounds2D
    {
        [Tooltip("Center of the bounds in percent of scale")]
        public Vector2 center = new Vector2(0f, 0f);
        [Tooltip("Extents (half of size) of the bounds in percent of scale")]
        public Vector2 extents = new Vector2(0.5f, 0.5f);
    }


    [Tooltip("Object bounds in percent of scale")]
    public Bounds2D bounds = new Bounds2D();

    public Vector3 globalCenter
    {
        // TransformPoint applies position, rotation and scale: with scale 2, position (10,0,0) and
        // no rotation, center (0.5,0) maps to (11,0,0).
        get { return transform.TransformPoint(bounds.center); }
    }
}
