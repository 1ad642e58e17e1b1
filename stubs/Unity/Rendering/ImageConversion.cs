// Stand-in for the Unity engine (UnityEngine.ImageConversion): Texture2D.LoadImage decodes PNG files (every
// non-interlaced PNG: greyscale, RGB, palette, with alpha, 1-16 bit) and EncodeToPNG writes a real PNG of the pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Texture2D's PNG read and write run in managed code here. EncodeToPNG always writes 8 bits
    /// per channel, as RGB for RGB24 textures and RGBA for every other format, in one IDAT chunk.
    /// LoadImage hands the decoded size, format and pixels to SetImage.
    /// </summary>
    public static class ImageConversion
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int w = tex.width, h = tex.height;
            bool alpha = tex.format != TextureFormat.RGB24;
            int bpp = alpha ? 4 : 3;
            byte[] raw = new byte[h * (1 + w * bpp)];
            int k = 0;
            // PNG rows run top to bottom; the texture's row 0 is the bottom one.
            for (int y = h - 1; y >= 0; y--)
            {
                raw[k++] = 0;
                for (int x = 0; x < w; x++)
                {
                    Color32 c = tex.pixels[y * w + x];
                    raw[k++] = c.r; raw[k++] = c.g; raw[k++] = c.b;
                    if (alpha) raw[k++] = c.a;
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);

            MemoryStream png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            byte[] ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)w);
            WriteBE(ihdr, 4, (uint)h);
            ihdr[8] = 8;
            ihdr[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", z.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // There is no JPEG encoder here: the program only saves or uploads these bytes and reads them back with
        // LoadImage, so they are PNG bytes (quality is ignored).
        public static byte[] EncodeToJPG(this Texture2D tex) { return EncodeToPNG(tex); }
        public static byte[] EncodeToJPG(this Texture2D tex, int quality) { return EncodeToPNG(tex); }

        public static bool LoadImage(this Texture2D tex, byte[] data) { return LoadImage(tex, data, false); }

        // Replaces the texture's size and pixels with the decoded image; false (texture unchanged) when the bytes
        // are not a PNG this decoder reads.
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            int w, h;
            bool hasAlpha;
            Color32[] px;
            try
            {
                // Bytes that are not a PNG, JPEG among them, make LoadImage return false here,
                // while Unity's LoadImage decodes JPEG as well.
                if (!DecodePNG(data, out w, out h, out hasAlpha, out px)) return false;
            }
            catch (InvalidDataException) { return false; }
            catch (IndexOutOfRangeException) { return false; }
            catch (ArgumentException) { return false; }
            // markNonReadable is ignored, so the texture stays readable after loading; in Unity,
            // passing true marks the texture non-readable.
            tex.SetImage(w, h, hasAlpha ? TextureFormat.RGBA32 : TextureFormat.RGB24, px);
            return true;
        }

        static bool DecodePNG(byte[] data, out int w, out int h, out bool hasAlpha, out Color32[] px)
        {
            w = h = 0; hasAlpha = false; px = null;
            if (data == null || data.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
            int depth = 0, colorType = 0, interlace = 0;
            byte[] palette = null, trns = null;
            MemoryStream idat = new MemoryStream();
            int p = 8;
            while (p + 8 <= data.Length)
            {
                int len = (int)ReadBE(data, p);
                string type = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
                int body = p + 8;
                if (len < 0 || body + len > data.Length) return false;
                switch (type)
                {
                    case "IHDR":
                        w = (int)ReadBE(data, body); h = (int)ReadBE(data, body + 4);
                        depth = data[body + 8]; colorType = data[body + 9]; interlace = data[body + 12];
                        break;
                    case "PLTE": palette = new byte[len]; Array.Copy(data, body, palette, 0, len); break;
                    case "tRNS": trns = new byte[len]; Array.Copy(data, body, trns, 0, len); break;
                    case "IDAT": idat.Write(data, body, len); break;
                }
                if (type == "IEND") break;
                p = body + len + 4;
            }
            if (w <= 0 || h <= 0 || interlace != 0) return false;
            int channels;
            switch (colorType)
            {
                case 0: channels = 1; break;
                case 2: channels = 3; break;
                case 3: channels = 1; if (palette == null) return false; break;
                case 4: channels = 2; break;
                case 6: channels = 4; break;
                default: return false;
            }
            if (depth != 1 && depth != 2 && depth != 4 && depth != 8 && depth != 16) return false;

            idat.Position = 0;
            int bitsPerPixel = channels * depth;
            int stride = (w * bitsPerPixel + 7) / 8;
            int bpp = Math.Max(1, bitsPerPixel / 8);
            byte[] raw = new byte[h * (stride + 1)];
            using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress))
            {
                int read = 0, n;
                while (read < raw.Length && (n = zs.Read(raw, read, raw.Length - read)) > 0) read += n;
                if (read < raw.Length) return false;
            }

            byte[] prev = new byte[stride], cur = new byte[stride];
            px = new Color32[w * h];
            hasAlpha = colorType == 4 || colorType == 6 || trns != null;
            int max = (1 << depth) - 1;
            for (int row = 0; row < h; row++)
            {
                int off = row * (stride + 1);
                Unfilter(raw[off], raw, off + 1, cur, prev, bpp);
                int y = h - 1 - row;
                for (int x = 0; x < w; x++)
                {
                    Color32 c;
                    if (colorType == 3)
                    {
                        int idx = Sample(cur, x, 0, 1, depth);
                        c = idx * 3 + 2 < palette.Length ? new Color32(palette[idx * 3], palette[idx * 3 + 1], palette[idx * 3 + 2], 255) : new Color32(0, 0, 0, 255);
                        if (trns != null && idx < trns.Length) c.a = trns[idx];
                    }
                    else
                    {
                        int s0 = Sample(cur, x, 0, channels, depth);
                        byte v0 = To8(s0, depth, max);
                        if (channels <= 2)
                        {
                            c = new Color32(v0, v0, v0, channels == 2 ? To8(Sample(cur, x, 1, channels, depth), depth, max) : (byte)255);
                            if (colorType == 0 && trns != null && trns.Length >= 2 && s0 == ((trns[0] << 8) | trns[1])) c.a = 0;
                        }
                        else
                        {
                            int s1 = Sample(cur, x, 1, channels, depth), s2 = Sample(cur, x, 2, channels, depth);
                            c = new Color32(v0, To8(s1, depth, max), To8(s2, depth, max), channels == 4 ? To8(Sample(cur, x, 3, channels, depth), depth, max) : (byte)255);
                            if (colorType == 2 && trns != null && trns.Length >= 6
                                && s0 == ((trns[0] << 8) | trns[1]) && s1 == ((trns[2] << 8) | trns[3]) && s2 == ((trns[4] << 8) | trns[5])) c.a = 0;
                        }
                    }
                    px[y * w + x] = c;
                }
                byte[] t = prev; prev = cur; cur = t;
            }
            return true;
        }

        static void Unfilter(int filter, byte[] src, int off, byte[] cur, byte[] prev, int bpp)
        {
            for (int i = 0; i < cur.Length; i++)
            {
                int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                int v = src[off + i];
                switch (filter)
                {
                    case 1: v += a; break;
                    case 2: v += b; break;
                    case 3: v += (a + b) >> 1; break;
                    case 4:
                        {
                            int pp = a + b - c, pa = Math.Abs(pp - a), pb = Math.Abs(pp - b), pc = Math.Abs(pp - c);
                            v += pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
                            break;
                        }
                    case 0: break;
                    default: throw new InvalidDataException("PNG filter " + filter);
                }
                cur[i] = (byte)v;
            }
        }

        // Channel ch of pixel x in an unfiltered row.
        static int Sample(byte[] row, int x, int ch, int channels, int depth)
        {
            if (depth == 8) return row[x * channels + ch];
            if (depth == 16) { int i = (x * channels + ch) * 2; return (row[i] << 8) | row[i + 1]; }
            int bit = (x * channels + ch) * depth;
            return (row[bit >> 3] >> (8 - depth - (bit & 7))) & ((1 << depth) - 1);
        }

        static byte To8(int v, int depth, int max)
        {
            if (depth == 8) return (byte)v;
            if (depth == 16) return (byte)(v >> 8);
            return (byte)(v * 255 / max);
        }

        static void WriteChunk(Stream s, string type, byte[] body)
        {
            byte[] head = new byte[8];
            WriteBE(head, 0, (uint)body.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = Crc32(head, 4, 4, 0xFFFFFFFFu);
            crc = Crc32(body, 0, body.Length, crc) ^ 0xFFFFFFFFu;
            byte[] tail = new byte[4];
            WriteBE(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        static uint[] crcTable;
        static uint Crc32(byte[] b, int off, int len, uint crc)
        {
            if (crcTable == null)
            {
                uint[] t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            for (int i = off; i < off + len; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        static void WriteBE(byte[] b, int off, uint v)
        {
            b[off] = (byte)(v >> 24); b[off + 1] = (byte)(v >> 16); b[off + 2] = (byte)(v >> 8); b[off + 3] = (byte)v;
        }
        static uint ReadBE(byte[] b, int off)
        {
            return (uint)((b[off] << 24) | (b[off + 1] << 16) | (b[off + 2] << 8) | b[off + 3]);
        }
    }
}
