// A stand-in for the Unity engine: meshes and materials hold their data; nothing is rendered.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Color32[] colors32;
    }

    public class Material : Object
    {
    }

    public class MeshFilter : Component
    {
        Mesh _mesh;

        public Mesh mesh
        {
            get
            {
                if (_mesh == null)
                {
                    _mesh = new Mesh();
                }
                return _mesh;
            }
        }
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }
}
