// Stand-in for the Unity engine (UnityEngine.RenderTexture): a render target's size and format; nothing is drawn
// into it.
namespace UnityEngine
{
    /// <summary>
    /// Create only sets a flag that Release clears; no GPU texture is allocated.
    /// </summary>
    public class RenderTexture : Texture
    {
        bool created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public static RenderTexture active { get; set; }

        public bool Create() { created = true; return true; }
        public bool IsCreated() { return created; }
        public void Release() { created = false; }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, ARGBFloat = 11, DefaultHDR = 9 }
}
