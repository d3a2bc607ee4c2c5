// Stand-in for UnityEngine's RenderTexture: a render target of a given size; nothing is drawn, so it holds its clear colour.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        ARGB1555 = 6,
        Default = 7
    }

    public class RenderTexture : Texture
    {
        internal Color m_Contents = Color.clear;

        public RenderTexture(int width, int height, int depth)
            : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public RenderTextureFormat format { get; set; }

        public bool isCubemap { get; set; }

        public bool useMipMap { get; set; }

        public bool generateMips { get; set; }

        public int antiAliasing { get; set; } = 1;

        /// <summary>
        /// Allocates nothing and always returns true, and Release does nothing; in Unity these
        /// create and free the GPU resource.
        /// </summary>
        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }
    }
}
