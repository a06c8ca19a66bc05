/*
 * Copies the world positions of the nodes of the Path on this object, in node order, into its
 * LineRenderer once during AwakeEx, so the line shows the path's shape.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

namespace Game
{
    [ExecuteInEditMode]
    public class LineRendererFeeder : InitializationBehaviour
    {
        private Path path;
        LineRenderer line;

        protected override IEnumerable AwakeEx()
        {
            yield return base.AwakeEx();
            path = GetComponent<Path>();
            line = GetComponent<LineRenderer>();
            SetPath();
        }

        private void SetPath()
        {
            Vector3[] nodes = new Vector3[path.nodes.Count];

            for (int i = 0; i < path.nodes.Count; ++i)
            {
                nodes[i] = path.GetPathPointWorldPosition(path.nodes[i].localPosition);
            }
            line.SetVertexCount(path.nodes.Count);
            line.SetPositions(nodes);
        }
    }
}
