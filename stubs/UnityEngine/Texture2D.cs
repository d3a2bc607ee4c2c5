// Stand-in for UnityEngine's Texture2D: keeps real pixels (row 0 at the bottom, as in Unity);
// PNG encoding and decoding hand on to BigGustave.
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public sealed class Texture2D : Texture, ICloneFixup
    {
        Color[] m_Pixels;
        TextureFormat m_Format;
        static Texture2D s_White;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored, unlike Unity, which allocates mip levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            m_Format = textureFormat;
            m_Pixels = new Color[m_Width * m_Height];
        }

        void ICloneFixup.AfterClone()
        {
            m_Pixels = (Color[])m_Pixels.Clone();
        }

        /// <summary>A 4x4 white texture shared by everyone (as the engine's).</summary>
        public static Texture2D whiteTexture
        {
            get
            {
                if (!s_White)
                {
                    s_White = new Texture2D(4, 4);
                    s_White.name = "UnityWhite";
                    for (int i = 0; i < s_White.m_Pixels.Length; i++) s_White.m_Pixels[i] = Color.white;
                }
                return s_White;
            }
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return Color.clear;
            // Clamps out-of-range coordinates, where Unity wraps them by the wrap mode, Repeat by
            // default.
            x = Math.Max(0, Math.Min(m_Width - 1, x));
            y = Math.Max(0, Math.Min(m_Height - 1, y));
            return m_Pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = color;
        }

        public Color32[] GetPixels32()
        {
            Color32[] result = new Color32[m_Pixels.Length];
            for (int i = 0; i < m_Pixels.Length; i++) result[i] = m_Pixels[i];
            return result;
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null) return;
            for (int i = 0; i < Math.Min(colors.Length, m_Pixels.Length); i++) m_Pixels[i] = colors[i];
        }

        /// <summary>
        /// Does nothing, as reads use the array directly; Unity uploads to the GPU here.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>Copies pixels from the active RenderTexture (which holds its clear colour) into this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            // Ignores the source's position; with no active target it fills clear, where Unity
            // reads the screen.
            Color fill = rt != null ? rt.m_Contents : Color.clear;
            for (int j = 0; j < (int)source.height; j++)
            {
                for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, fill);
            }
        }

        public byte[] EncodeToPNG()
        {
            PngBuilder builder = PngBuilder.Create(Math.Max(1, m_Width), Math.Max(1, m_Height), true);
            for (int y = 0; y < m_Height; y++)
            {
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = m_Pixels[y * m_Width + x];
                    builder.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, m_Height - 1 - y);
                }
            }
            using (MemoryStream ms = new MemoryStream())
            {
                builder.Save(ms);
                return ms.ToArray();
            }
        }

        /// <summary>Replaces size and pixels with a decoded PNG; false (texture unchanged) when the bytes are not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            try
            {
                // Only PNG is decoded, unlike Unity, which also reads JPG.
                Png png = Png.Open(data);
                m_Width = png.Width;
                m_Height = png.Height;
                m_Pixels = new Color[m_Width * m_Height];
                for (int y = 0; y < m_Height; y++)
                {
                    for (int x = 0; x < m_Width; x++)
                    {
                        Pixel p = png.GetPixel(x, m_Height - 1 - y);
                        m_Pixels[y * m_Width + x] = new Color32(p.R, p.G, p.B, p.A);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
