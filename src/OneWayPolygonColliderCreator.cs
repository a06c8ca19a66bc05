/*
 * Once the path service is ready, replaces any PolygonCollider2D on this object with a trigger
 * polygon built from the path nodes' local positions, narrowed and shifted slightly down.
 */
using TordeRel;
using System.Collections;
using System.Linq;
using UnityEngine;

public class OneWayPolygonColliderCreator : InitializationBehaviour
{
    private Game.Path path;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out path)
        );

        CreatPolygonCollider();
    }

    private void CreatPolygonCollider()
    {
        var collider = GetComponent<PolygonCollider2D>();
        if (collider != null)
        {
            // The old collider is dropped and a new one added, so no earlier settings carry over.
            Destroy(collider);
        }
        collider = gameObject.AddComponent<PolygonCollider2D>();

        // Only x shrinks by 1%: a node at (2, 1) gives the point (1.98, 1).
        collider.points = path.nodes.Select(x => new Vector2(x.localPosition.x * 0.99f, x.localPosition.y)).ToArray();

        collider.offset = new Vector2(0.0f, -0.06f);
        collider.isTrigger = true;
    }
}
