// Stand-in for Unity's MeshFilter: holds the mesh its object's MeshRenderer would draw (nothing is drawn).
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
