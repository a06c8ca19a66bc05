using System.Collections;
using System.Collections.Generic;
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Draws the path: each sync builds a flat strip of the given width along the path's nodes, in the path's local
    /// space, and hands it to the MeshFilter on this object. Whoever changes the nodes restarts the sync.
    /// </summary>
    public class PathMeshCreator : SyncInitializationBehaviour
    {
        public float width = 0.1f;

        private Path path;
        private MeshFilter meshFilter;

        protected override IEnumerable AwakeEx()
        {
            yield return WaitAll(base.AwakeEx(), GetService(ref path));
            meshFilter = GetComponent<MeshFilter>();
            StartSyncronization();
        }

        protected override IEnumerable Sync(SyncMode mode)
        {
            meshFilter.sharedMesh = CreateMesh(path.nodes);
            yield break;
        }

        /// <summary>
        /// Two vertices per node, half the width to either side of it across the path; u runs from 0 at the start to
        /// 1 at the end, v is 0 on the left side and 1 on the right. A path with fewer than two nodes gives an empty
        /// mesh.
        /// </summary>
        private Mesh CreateMesh(List<PathPoint2D> nodes)
        {
            Mesh mesh = new Mesh();
            if (nodes.Count < 2)
            {
                return mesh;
            }

            float length = nodes[nodes.Count - 1].distanceFromStart;
            Vector3[] vertices = new Vector3[nodes.Count * 2];
            Vector2[] uv = new Vector2[nodes.Count * 2];
            for (int i = 0; i < nodes.Count; i++)
            {
                // Inner nodes take the direction from their previous to their next node, so the strip bends there.
                Vector2 direction = (nodes[Mathf.Min(i + 1, nodes.Count - 1)].localPosition - nodes[Mathf.Max(i - 1, 0)].localPosition).normalized;
                Vector2 side = new Vector2(-direction.y, direction.x) * (width / 2f);
                float u = length > 0f ? nodes[i].distanceFromStart / length : 0f;
                vertices[i * 2] = nodes[i].localPosition + side;
                vertices[i * 2 + 1] = nodes[i].localPosition - side;
                uv[i * 2] = new Vector2(u, 0f);
                uv[i * 2 + 1] = new Vector2(u, 1f);
            }

            int[] triangles = new int[(nodes.Count - 1) * 6];
            for (int i = 0; i < nodes.Count - 1; i++)
            {
                int left = i * 2;
                triangles[i * 6] = left;
                triangles[i * 6 + 1] = left + 2;
                triangles[i * 6 + 2] = left + 1;
                triangles[i * 6 + 3] = left + 1;
                triangles[i * 6 + 4] = left + 2;
                triangles[i * 6 + 5] = left + 3;
            }

            mesh.vertices = vertices;
            mesh.uv = uv;
            mesh.SetIndices(triangles, MeshTopology.Triangles, 0);
            return mesh;
        }
    }
}
