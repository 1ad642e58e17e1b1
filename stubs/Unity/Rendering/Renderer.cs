// Stand-in for the Unity engine (UnityEngine.Renderer, MeshRenderer): holds an object's materials with Unity's
// instancing rule (reading .material/.materials gives this renderer its own copies, "<name> (Instance)");
// draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        // As an object made by Unity's GameObject > 3D Object menu, a new renderer has the shared default material.
        internal Material[] m_Materials = { DefaultMaterial() };
        internal bool m_Enabled = true;

        static Material defaultMaterial;
        static Material DefaultMaterial()
        {
            if (defaultMaterial == null)
            {
                defaultMaterial = new Material(Shader.Find("Standard"));
                defaultMaterial.name = "Default-Material";
            }
            return defaultMaterial;
        }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isVisible { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                Material[] m = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                m[0] = value;
                m_Materials = m;
            }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material material
        {
            get { return m_Materials.Length > 0 ? Instance(0) : null; }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) Instance(i);
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material Instance(int i)
        {
            Material m = m_Materials[i];
            if (m == null || m.owner == this) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            copy.owner = this;
            m_Materials[i] = copy;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
