using System;
using UnityEngine;

/// <summary>
/// The points of a RageSpline curve, as level files store them.
/// </summary>
[Serializable]
public class RageCurve
{
    public RageSplinePoint[] points;

    /// <summary>
    /// ctrlPoints holds two entries per point, in then out: point i uses ctrlPoints[2i] and ctrlPoints[2i + 1].
    /// </summary>
    public RageCurve(Vector3[] points, Vector3[] ctrlPoints, bool[] natural, float[] widthMultiplier)
    {
        this.points = new RageSplinePoint[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            this.points[i] = new RageSplinePoint(points[i], ctrlPoints[i * 2], ctrlPoints[i * 2 + 1], natural[i], widthMultiplier[i]);
        }
    }
}
