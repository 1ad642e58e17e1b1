// Stand-in for the Unity engine (UnityEngine.Material): a shader and its property values (colours, floats,
// textures), kept by property name; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Property values are kept in three per-name dictionaries, which a copy duplicates, so changes
    /// to an instance never reach its source; the shader declares no properties here.
    /// </summary>
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        int m_RenderQueue = -1;
        // The renderer that made this copy for itself (Renderer.material).
        internal Renderer owner;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
            // Unity's built-in shaders have a main colour (white) and a main texture.
            colors["_Color"] = Color.white;
            textures["_MainTex"] = null;
        }

        public Material(Material source)
        {
            CopyFrom(source);
            name = source.name;
        }

        // A blank material (asset placeholder).
        internal Material() : this(Shader.Find("Standard")) { }

        void CopyFrom(Material source)
        {
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            m_RenderQueue = source.m_RenderQueue;
        }

        internal override Object CloneAsset()
        {
            Material m = (Material)base.CloneAsset();
            m.CopyFrom(this);
            m.owner = null;
            return m;
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public int renderQueue
        {
            get { return m_RenderQueue >= 0 ? m_RenderQueue : shader != null ? shader.renderQueue : 2000; }
            set { m_RenderQueue = value; }
        }

        /// <summary>
        /// True once a value of that name has been set or given by the constructor, whatever the
        /// shader; Unity's HasProperty asks the material's shader instead.
        /// </summary>
        public bool HasProperty(string name)
        {
            return colors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name);
        }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name)
        {
            if (colors.TryGetValue(name, out Color c)) return c;
            return new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }

        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
    }
}
