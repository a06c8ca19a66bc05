/*
 * Turns an array of 2D vertices into an int array of triangle indices.
 */
using UnityEngine;

public interface IRageTriangulator
{
    int[] Triangulate(Vector2[] verts);
}
