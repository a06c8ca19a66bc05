using System;
using UnityEngine;

/// <summary>
/// A point of a sampled curve: its local position and its distance along the curve from the start.
/// </summary>
[Serializable]
public struct CurvePoint
{
    public Vector3 localPos;
    public float distanceFromStart;

    public CurvePoint(Vector3 localPos, float distanceFromStart)
    {
        this.localPos = localPos;
        this.distanceFromStart = distanceFromStart;
    }
}
