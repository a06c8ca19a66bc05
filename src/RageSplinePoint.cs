using System;
using UnityEngine;

/// <summary>
/// A point of a RageCurve with its two control points (in and out), whether they are kept in line (natural) and the
/// width of the spline there as a multiple of its base width.
/// </summary>
[Serializable]
public class RageSplinePoint
{
    public Vector3 point;
    public Vector3 inCtrl;
    public Vector3 outCtrl;
    public bool natural;
    public float widthMultiplier;

    public RageSplinePoint(Vector3 point, Vector3 inCtrl, Vector3 outCtrl, bool natural, float widthMultiplier)
    {
        this.point = point;
        this.inCtrl = inCtrl;
        this.outCtrl = outCtrl;
        this.natural = natural;
        this.widthMultiplier = widthMultiplier;
    }
}
