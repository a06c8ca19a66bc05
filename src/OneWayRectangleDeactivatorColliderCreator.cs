/*
 * Once Path is available, replaces any PolygonCollider2D on this object with a trigger polygon
 * built from the path nodes, each lowered by 0.2.
 */
using TordeRel;
using Game;
using UnityEngine;
using System.Collections;
using System.Linq;

public class OneWayRectangleDeactivatorColliderCreator : InitializationBehaviour 
{
	private Path path;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref path));
		
		CreatPolygonCollider ();
	}

	void CreatPolygonCollider ()
	{
		var existingCollider = GetComponent<PolygonCollider2D>();
		if (existingCollider != null) {
			Destroy (existingCollider);
		}

		var collider = gameObject.AddComponent<PolygonCollider2D> ();
		// A node at local (2, 1, z) becomes point (2, 0.8), and z is dropped.
		collider.points = path.nodes.Select (x => new Vector2(x.localPosition.x, x.localPosition.y - 0.2f)).ToArray();

		collider.isTrigger = true;
	}
}
