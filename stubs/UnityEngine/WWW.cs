// Stand-in for UnityEngine's WWW: a "file://" URL (or a plain path) reads the file at once; any other URL
// fails with an error (no network here). It is a yield instruction that is already done.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_Url;
        readonly byte[] m_Bytes;
        readonly string m_Error;
        Texture2D m_Texture;

        public WWW(string url)
        {
            m_Url = url ?? string.Empty;
            string path = null;
            if (m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.UnescapeDataString(m_Url.Substring("file://".Length));
            }
            else if (!m_Url.Contains("://"))
            {
                path = m_Url;
            }
            if (path == null)
            {
                m_Error = "Cannot connect to destination host";
                m_Bytes = new byte[0];
                return;
            }
            try
            {
                m_Bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                m_Error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + path : e.Message;
                m_Bytes = new byte[0];
            }
        }

        public override bool keepWaiting
        {
            get { return false; }
        }

        public float progress
        {
            get { return 1f; }
        }

        public string error
        {
            get { return m_Error; }
        }

        /// <summary>The downloaded image; an 8x8 texture when the bytes are not an image (as the engine does).</summary>
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(8, 8);
                    m_Texture.LoadImage(m_Bytes);
                }
                return m_Texture;
            }
        }

        public void Dispose()
        {
        }
    }

    public static class Caching
    {
        public static bool CleanCache()
        {
            return true;
        }
    }
}
