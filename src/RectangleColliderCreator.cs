using System.Collections;
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

/// <summary>
/// Makes the rectangle collider of its object when it syncs: a polygon of size, centred on the
/// object in its local space, so the object's scale stretches it. Users wait for the sync before
/// they collect the colliders.
/// </summary>
public class RectangleColliderCreator : SyncInitializationBehaviour, IColliderCreator
{
	public Vector2 size = new Vector2(1f, 1f);
	public bool isTrigger;

	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		StartSyncronization();
	}

	protected override IEnumerable Sync(SyncMode mode)
	{
		// A later pass reshapes the collider of the first instead of adding another.
		var collider = GetComponent<PolygonCollider2D>();
		if (collider == null)
		{
			collider = gameObject.AddComponent<PolygonCollider2D>();
		}
		Vector2 half = size / 2f;
		collider.points = new[] { new Vector2(-half.x, -half.y), new Vector2(half.x, -half.y), new Vector2(half.x, half.y), new Vector2(-half.x, half.y) };
		collider.isTrigger = isTrigger;
		yield break;
	}
}
