/*
 * Builds a short path from this respawn point along restartVector, or disables the path and its
 * mesh creator when the vector is zero, and draws the vector as a green gizmo line.
 */
using TordeRel;
using Game;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[SerializeWithLevel]
public class CharacterRespawn : InitializationBehaviour
{
    [SerializeFieldWithLevel(1)]
    public Vector2 restartVector = Vector2.down; //move direction on honk -> while resume only xy are overwritten by checkpoint stats

    private Path path;
    private PathMeshCreator creator;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx());
        path = GetComponentInChildren<Path>(true);
        creator = GetComponentInChildren<PathMeshCreator>(true);

        if (restartVector == Vector2.zero)
        {
            creator.enabled = false;
            path.enabled = false;
            yield break;
        }

        List<PathPoint2D> pathNodes = new List<PathPoint2D>();
        pathNodes.Add(new PathPoint2D(Vector2.zero, 0f));
        // The vector is turned by the negative z rotation and then divided by the lossy scale.
        // Example: restartVector (0,-1), a rotation of 90 degrees and a scale of (2,2) give
        // (-1,0), then (-0.5,0).
        pathNodes.Add(new PathPoint2D(Vector2.Scale(new Vector2(1 / transform.lossyScale.x, 1 / transform.lossyScale.y), Quaternion.AngleAxis(-transform.rotation.eulerAngles.z, Vector3.forward) * restartVector), 0f));
        path.nodes = pathNodes;
        // The creator's running synchronization is interrupted before restarting, so the mesh is
        // rebuilt from the new nodes.
        creator.InterruptAndResetSyncronization();
        creator.StartSyncronization();
    }

    void OnDrawGizmos()
    {
        Vector3 start = this.transform.position;
        Vector2 end = this.transform.position.XY() + restartVector;

        Gizmos.color = Color.green;
        Gizmos.DrawLine(start, end);
    }
}
