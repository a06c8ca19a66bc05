using System;
using UnityEngine;

/// <summary>
/// A node of a Game.Path: its position in the path's local space and its distance along the path from the first node.
/// </summary>
[Serializable]
public struct PathPoint2D
{
    public Vector2 localPosition;
    public float distanceFromStart;

    public PathPoint2D(Vector2 localPosition, float distanceFromStart)
    {
        this.localPosition = localPosition;
        this.distanceFromStart = distanceFromStart;
    }
}
