/*
 * Wraps one Unity WebCamTexture with the device index and name it was made for and the size it was
 * requested at. Its Play and Stop do nothing when there is no texture or it is already in the
 * wanted state.
 */
using UnityEngine;

namespace Privizo.WebCam
{
    public class WebCam
    {
        public int ID { get; set; }
        public string DeviceName { get; set; }
        public WebCamTexture WebCamTex { get; set; }
        /// <summary>
        /// Gives the frame rate requested when the texture was built, not a measured rate, or 0
        /// when no texture is set.
        /// </summary>
        public float CameraFPS
        {
            get
            {
                if (WebCamTex != null)
                {
                    return WebCamTex.requestedFPS;
                }
                return 0;
            }
        }
        public bool usingCustomResolution = false;
        public int width = 0;
        public int height = 0;

        public WebCam(int id, WebCamTexture webCamTex)
        {
            this.ID = id;
            this.WebCamTex = webCamTex;
            this.DeviceName = webCamTex.deviceName;
        }

        public void Play()
        {
            if (WebCamTex != null) 
            { 
                if (!WebCamTex.isPlaying)
                {
                    WebCamTex.Play();
                }
            }
        }

        public void Stop()
        {
            if (WebCamTex != null)
            {
                if (WebCamTex.isPlaying)
                {
                    WebCamTex.Stop();
                }
            }
        }
    }
}
