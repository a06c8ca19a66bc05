/*
 * Draws a blue outline in the scene view around every LevelRect. The top corners of all rects,
 * sorted left to right, are followed by the bottom corners, sorted right to left, giving one
 * clockwise loop. Corners that turn inward are then pruned until none remain, and the loop is
 * closed with lines.
 */
using TordeRel;
using UnityEngine;
using System.Collections.Generic;
using TordeRel.Math;
using System.Linq;

[ExecuteInEditMode]
public class EditorLevelRectBounds : MonoBehaviour
{
	/// <summary>
	/// This is the sign of the 2D cross product of A→B and A→pt. Mathf.Sign returns 1 for zero, so
	/// collinear points count as outside and are kept.
	/// </summary>
	private bool isPointOutside(Vector2 A, Vector2 B, Vector2 pt)
	{
		return ((Mathf.Sign((B.x - A.x)*(pt.y - A.y) - (B.y - A.y)*(pt.x - A.x))) > 0);
	}

	private void OnDrawGizmos()
	{
		List<Vector2> verts = new List<Vector2>();
		List<Vector2> verts2 = new List<Vector2>();
		List<LevelRect> levelRects = FindObjectsOfType <LevelRect>().OrderBy(x => x.transform.position.x + x.Rect.x).ThenByDescending(x => x.transform.position.y + x.Rect.y).ToList();

		// With no rects there are no corners to join, so nothing is drawn.
		if (levelRects == null || levelRects.Count == 0)
		{
			return;
		}

		for (int i = 0; i < levelRects.Count; i++)
		{
			verts.Add(Vector3Helper.XY(levelRects[i].transform.position) + new Vector2(levelRects[i].Rect.x, levelRects[i].Rect.y + levelRects[i].Rect.height));
			verts.Add(Vector3Helper.XY(levelRects[i].transform.position) + new Vector2(levelRects[i].Rect.x + levelRects[i].Rect.width, levelRects[i].Rect.y + levelRects[i].Rect.height));
		}

		verts = verts.OrderBy(x => x.x).ToList();


		for (int i = levelRects.Count - 1; i >= 0; i--)
		{
			verts2.Add(Vector3Helper.XY(levelRects[i].transform.position) + new Vector2(levelRects[i].Rect.x + levelRects[i].Rect.width, levelRects[i].Rect.y));
			verts2.Add(Vector3Helper.XY(levelRects[i].transform.position) + new Vector2(levelRects[i].Rect.x, levelRects[i].Rect.y));
		}

		verts2 = verts2.OrderByDescending(x => x.x).ToList();

		verts.AddRange(verts2);
		verts = verts.Distinct().ToList();

		// Each pass checks every vertex against the last kept vertex and the next original one,
		// and drops it if it turns inward. Passes repeat until one removes nothing. For example,
		// previous (0,1), point (1,1), next (1,0) gives a cross product of 1, so that convex
		// corner stays.
		bool removedOne = true;

		while (removedOne)
		{
			removedOne = false;
			verts2.Clear();

			// The loop runs i up to Count, so the vertex checked first is index 1 and index 0 is
			// checked last, wrapping round.
			for (int i = 1; i <= verts.Count; i++)
			{
				if (verts2.Count == 0)
				{
					if (isPointOutside(verts[i - 1], verts[(i + 1) % verts.Count], verts[(i) % verts.Count]))
					{
						verts2.Add(verts[(i) % verts.Count]);
					}
					else
					{
						removedOne = true;
					}
				}
				else
				{
					if (isPointOutside(verts2[verts2.Count - 1], verts[(i + 1) % verts.Count], verts[(i) % verts.Count]))
					{
						verts2.Add(verts[(i) % verts.Count]);
					}
					else
					{
						removedOne = true;
					}
				}
			}

			verts.Clear();
			verts.AddRange(verts2);
		}

		Gizmos.color = Color.blue;

		for (int i = 0; i < verts.Count; i++)
		{
			Gizmos.DrawLine(verts[i], verts[(i + 1) % verts.Count]);
		}
	}
}
