// Stand-in for the Unity engine (UnityEngine.Texture2D): an image whose pixels are kept in memory (row 0 at the
// bottom, as in Unity); SetPixel(s)/GetPixel(s) work on them, Apply has no GPU to upload to.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        internal Color32[] pixels;
        TextureFormat m_Format;

        // A new texture's pixels are undefined in Unity; here they start blank (transparent black).
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Init(width, height, textureFormat); }
        internal Texture2D() { Init(2, 2, TextureFormat.RGBA32); }

        void Init(int w, int h, TextureFormat f)
        {
            m_Width = Math.Max(0, w);
            m_Height = Math.Max(0, h);
            m_Format = f;
            pixels = new Color32[m_Width * m_Height];
            if (!HasAlpha(f)) for (int i = 0; i < pixels.Length; i++) pixels[i].a = 255;
        }

        internal override Object CloneAsset()
        {
            Texture2D t = (Texture2D)base.CloneAsset();
            t.pixels = (Color32[])pixels.Clone();
            return t;
        }

        public TextureFormat format { get { return m_Format; } }

        static bool HasAlpha(TextureFormat f)
        {
            return f != TextureFormat.RGB24 && f != TextureFormat.RGB565 && f != TextureFormat.DXT1 && f != TextureFormat.ETC_RGB4
                && f != TextureFormat.R8 && f != TextureFormat.R16 && f != TextureFormat.RHalf && f != TextureFormat.RFloat
                && f != TextureFormat.RGHalf && f != TextureFormat.RGFloat;
        }

        // What the format keeps of a colour (no alpha channel reads as opaque).
        Color32 Store(Color32 c)
        {
            if (!HasAlpha(m_Format)) c.a = 255;
            return c;
        }

        int Wrap(int v, int size)
        {
            if (size == 0) return 0;
            switch (wrapMode)
            {
                case TextureWrapMode.Clamp: return v < 0 ? 0 : v >= size ? size - 1 : v;
                case TextureWrapMode.Mirror:
                    {
                        int p = ((v % (2 * size)) + 2 * size) % (2 * size);
                        return p < size ? p : 2 * size - 1 - p;
                    }
                case TextureWrapMode.MirrorOnce:
                    {
                        int m = v < 0 ? -v - 1 : v;
                        return m >= size ? size - 1 : m;
                    }
                default: return ((v % size) + size) % size;
            }
        }

        public Color GetPixel(int x, int y)
        {
            if (pixels.Length == 0) return new Color(0f, 0f, 0f, 0f);
            return pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            pixels[y * m_Width + x] = Store(color);
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Store(colors[i]);
        }

        // No GPU copy to update: the pixels above are the texture.
        public void Apply() { }

        // Reads the screen into the texture. Nothing is drawn here, so the screen holds only the main camera's
        // background colour (black without a camera).
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, false); }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            Camera cam = Camera.main;
            Color screen = cam != null ? cam.backgroundColor : Color.black;
            screen.a = 1f;
            int w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                    SetPixel(destX + i, destY + j, screen);
        }

        // Replaces size, format and pixels (used by ImageConversion.LoadImage).
        internal void SetImage(int w, int h, TextureFormat f, Color32[] data)
        {
            m_Width = w;
            m_Height = h;
            m_Format = f;
            pixels = data;
        }
    }
}
