// Stand-in for UnityEngine's WebCamTexture and WebCamDevice: this machine has no camera, so devices is empty.
namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name { get; set; }

        public bool isFrontFacing { get; set; }
    }

    public sealed class WebCamTexture : Texture
    {
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            m_Width = requestedWidth;
            m_Height = requestedHeight;
        }

        public static WebCamDevice[] devices
        {
            get { return new WebCamDevice[0]; }
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
