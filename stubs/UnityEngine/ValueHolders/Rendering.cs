// Stand-in for Unity's rendering (value holders): renderers, materials, textures, meshes, Graphics and Camera (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        internal readonly int width, height, depth;
        internal readonly RenderTextureFormat format;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        // Copied on write, so a memberwise clone (Object.Instantiate) never shares changes.
        internal Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color { get; set; } = Color.white;
        public void SetFloat(string name, float value) { floats = new Dictionary<string, float>(floats) { [name] = value }; }
    }

    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];
        public bool enabled { get; set; } = true;
        public Material[] materials { get => _materials; set => _materials = value ?? new Material[0]; }
        public Material sharedMaterial
        {
            get => _materials.Length > 0 ? _materials[0] : null;
            set { if (_materials.Length == 0) _materials = new Material[1]; _materials[0] = value; }
        }
        /// <summary>
        /// Reading material gives the shared material itself here, so changes reach every renderer
        /// sharing it; Unity's getter gives this renderer its own copy.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class SpriteRenderer : Renderer { }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) { Array.Resize(ref positions, Math.Max(0, count)); }
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < positions.Length) positions[index] = position; }
        // As in Unity, only the first vertex-count positions are taken.
        public void SetPositions(Vector3[] positions) { Array.Copy(positions, this.positions, Math.Min(positions.Length, this.positions.Length)); }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public void Clear() { }
    }

    public class Mesh : Object
    {
        private readonly List<int[]> _indices = new List<int[]>();
        private readonly List<MeshTopology> _topologies = new List<MeshTopology>();
        /// <summary>
        /// The mesh arrays are handed out and stored as the same array objects, unlike Unity, whose
        /// getters return copies of the mesh data.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector2[] uv3 { get; set; } = new Vector2[0];
        public Vector2[] uv4 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int vertexCount => vertices == null ? 0 : vertices.Length;
        public int subMeshCount
        {
            get => _indices.Count;
            set
            {
                while (_indices.Count > value) { _indices.RemoveAt(_indices.Count - 1); _topologies.RemoveAt(_topologies.Count - 1); }
                while (_indices.Count < value) { _indices.Add(new int[0]); _topologies.Add(MeshTopology.Triangles); }
            }
        }
        public int[] GetIndices(int submesh) { return (int[])_indices[submesh].Clone(); }
        public MeshTopology GetTopology(int submesh) { return _topologies[submesh]; }
        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            // A submesh index past the end grows the mesh with empty triangle submeshes; Unity
            // instead reports an out-of-bounds error and sets nothing.
            if (submesh >= subMeshCount) subMeshCount = submesh + 1;
            _indices[submesh] = (int[])indices.Clone();
            _topologies[submesh] = topology;
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Copies nothing; the destination texture keeps no pixels.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public class Camera : Behaviour
    {
        private float? _aspect;
        private int? _pixelWidth, _pixelHeight;
        // The first enabled camera in the scene.
        public static Camera main
        {
            // The camera's tag is not looked at; Unity's Camera.main gives only the first enabled
            // camera tagged MainCamera.
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                    if (camera.enabled) return camera;
                return null;
            }
        }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get => _pixelWidth ?? Screen.width; set => _pixelWidth = value; }
        public int pixelHeight { get => _pixelHeight ?? Screen.height; set => _pixelHeight = value; }
        public Rect pixelRect => new Rect(0f, 0f, pixelWidth, pixelHeight);
        public float aspect
        {
            get => _aspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f);
            set => _aspect = value;
        }
        // Axis-aligned mapping (camera rotation ignored): orthographic, or perspective by field of view.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float depth = position.z - eye.z;
            float halfHeight = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float halfWidth = halfHeight * aspect;
            float x = (position.x - eye.x) / halfWidth * 0.5f * pixelWidth + 0.5f * pixelWidth;
            float y = (position.y - eye.y) / halfHeight * 0.5f * pixelHeight + 0.5f * pixelHeight;
            return new Vector3(x, y, depth);
        }
    }
}
