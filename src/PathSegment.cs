using System;

/// <summary>
/// A stretch of a path, from the distance start to the distance end along it, with the kind of surface it has there.
/// </summary>
[Serializable]
public struct PathSegment
{
    /// <summary>
    /// Stored as its number in level files; named like the surface layers.
    /// </summary>
    public enum SurfaceType : int
    {
        Normal,
        Sticky,
        SlideWall,
        Bouncy,
        Lethal
    }

    public float start;
    public float end;
    public SurfaceType type;

    public PathSegment(float start, float end, SurfaceType type)
    {
        this.start = start;
        this.end = end;
        this.type = type;
    }
}
