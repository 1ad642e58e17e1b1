// Stand-in for the Unity engine (UnityEngine.Mesh, MeshFilter, SkinnedMeshRenderer): mesh data held in arrays;
// a skinned mesh has no bones posed here, so baking gives its shared mesh as it is.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        int[] m_Triangles = new int[0];
        Bounds m_Bounds;
        // The filter that made this copy for itself (MeshFilter.mesh).
        internal MeshFilter owner;

        public Mesh() { name = ""; }

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); } }
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set
            {
                if (value != null)
                    foreach (int i in value)
                        if (i < 0 || i >= m_Vertices.Length) throw new ArgumentException("Mesh.triangles is out of bounds of the vertices");
                m_Triangles = value == null ? new int[0] : (int[])value.Clone();
            }
        }
        public int vertexCount { get { return m_Vertices.Length; } }
        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_UV = new Vector2[0];
            m_Triangles = new int[0];
            m_Bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            m_Bounds = b;
        }

        internal void CopyFrom(Mesh source)
        {
            m_Vertices = (Vector3[])source.m_Vertices.Clone();
            m_Normals = (Vector3[])source.m_Normals.Clone();
            m_UV = (Vector2[])source.m_UV.Clone();
            m_Triangles = (int[])source.m_Triangles.Clone();
            m_Bounds = source.m_Bounds;
        }

        internal override Object CloneAsset()
        {
            Mesh m = (Mesh)base.CloneAsset();
            m.CopyFrom(this);
            m.owner = null;
            return m;
        }
    }

    public sealed class MeshFilter : Component
    {
        internal Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        // Reading .mesh gives this filter its own copy of the shared mesh (a new empty one when there is none).
        public Mesh mesh
        {
            get
            {
                if (m_Mesh != null && m_Mesh.owner == this) return m_Mesh;
                Mesh copy = new Mesh();
                if (m_Mesh != null) { copy.CopyFrom(m_Mesh); copy.name = m_Mesh.name + " Instance"; }
                copy.owner = this;
                m_Mesh = copy;
                return copy;
            }
            set { sharedMesh = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        // The current pose into mesh: without bone animation the pose is the shared mesh itself.
        public void BakeMesh(Mesh mesh)
        {
            if (sharedMesh == null) mesh.Clear();
            else mesh.CopyFrom(sharedMesh);
        }
    }
}
