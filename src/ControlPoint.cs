using System;
using UnityEngine;

/// <summary>
/// A control point of an editable curve; curveToNext tells whether the way to the next point is curved or straight.
/// </summary>
[Serializable]
public struct ControlPoint
{
    public Vector3 pos;
    public bool curveToNext;

    public ControlPoint(Vector3 pos, bool curveToNext)
    {
        this.pos = pos;
        this.curveToNext = curveToNext;
    }
}
