// Stand-in for the Unity engine, not the engine: a camera that plays a test pattern computed from each pixel's position.
namespace UnityEngine
{
    public struct WebCamDevice
    {
        public WebCamDevice(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public class WebCamTexture : Object
    {
        /// <summary>
        /// The cameras plugged in; whoever plays the host sets them.
        /// </summary>
        public static WebCamDevice[] devices { get; set; } = new WebCamDevice[0];

        public WebCamTexture(string deviceName) : this(deviceName, 640, 480, 0)
        {
        }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            this.width = requestedWidth;
            this.height = requestedHeight;
            this.requestedFPS = requestedFPS;
        }

        public string deviceName { get; }
        public float requestedFPS { get; }
        public int width { get; }
        public int height { get; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public Color[] GetPixels()
        {
            Color[] pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = new Color((float)(i % width) / width, (float)(i / width) / height, 0f, 1f);
            }
            return pixels;
        }
    }
}
