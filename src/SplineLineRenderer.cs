/*
 * Draws a path as a line by sizing the LineRenderer to the path's node count and copying each
 * node's local position, with z dropped to zero.
 */
using Game;
using UnityEngine;
using System.Collections;
using TordeRel;

public class SplineLineRenderer : InitializationBehaviour
{
	public Path path;
	private LineRenderer rend;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll(base.AwakeEx());
		rend = GetComponent<LineRenderer>();
		rend.SetVertexCount(path.nodes.Count);
		for(int i = 0; i < path.nodes.Count; i++)
		{
			Vector2 pos = path.nodes[i].localPosition;
			rend.SetPosition(i,pos);
		}
	}
}
