/*
 * Keeps one WebCam wrapper per device name, created on first request and reused afterwards, so
 * repeated requests for the same camera share one WebCamTexture. InitWebCam must be run as a
 * coroutine first: until it finishes with permission granted, every method that builds textures
 * returns null. Each lookup reads WebCamTexture.devices again, so an index means a position in the
 * current device list, while stored wrappers are keyed by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Privizo.WebCam
{
	public class WebCamManager
	{
        /// <summary>
        /// Keyed by device name; a texture held here is destroyed when the manager replaces it.
        /// </summary>
        Dictionary<string, WebCam> _webCameras = new Dictionary<string, WebCam>();
        /// <summary>
        /// Written only by InitWebCam, so it stays false until that coroutine resumes after the
        /// permission prompt.
        /// </summary>
        bool _hasUserAuthorization = false;


        static WebCamManager instance = null;
		static object locker = new object();
        int count = 0;

		public WebCamManager ()
		{		
		}

		/// <summary>
		/// Double-checked locking, so the lock is taken only while no instance exists yet.
		/// </summary>
		public static WebCamManager Instance {
			get {
				if (instance == null) {
					lock (locker) {
						if (instance == null) {
							instance = new WebCamManager ();			
						}
					}
				}
				return instance;
			}
		}

        public void StopAll()
        {
            foreach (var entry in _webCameras)
            {
                entry.Value.Stop();
            }
        }

        /// <summary>
        /// Matches on the ID recorded when each wrapper was made, that is, the device index at that
        /// time; every entry with that ID is stopped.
        /// </summary>
        public void Stop(int i)
        {
            foreach (var entry in _webCameras)
            {
                if (entry.Value != null)
                {
                    if (entry.Value.ID == i)
                    {
                        entry.Value.Stop();
                    }
                }
            }
        }


        public int GetWebCamCount()
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            return devices.Length;
        }

        public IEnumerator InitWebCam()
        {
            // Yields until the user answers the permission request, then records the result.
            yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
            _hasUserAuthorization = Application.HasUserAuthorization(UserAuthorization.WebCam);
        }

        public WebCamTexture GetWebCam(int i, int width = 1920, int height = 1080, int fps = 30)
        {
            if (!_hasUserAuthorization)
            {
                return null;
            }

            //if webcam with num doesn't exist, return null
            WebCamDevice[] devices = WebCamTexture.devices;
            // A negative or out-of-range index returns null instead of throwing.
            if (i >= 0 && i < devices.Length)
            {
                string deviceName = devices[i].name;

                //if webcam doesn't exist in the dictionary
                if (!_webCameras.ContainsKey(deviceName))
                {
                    //create new webcam
                    WebCamTexture webcamTexture = new WebCamTexture(deviceName, width, height, fps);
                    WebCam webcam = new WebCam(i, webcamTexture);
                    webcam.width = width;
                    webcam.height = height;
                    webcam.Play();

                    _webCameras.Add(deviceName, webcam);
                    return webcamTexture;
                }
                else
                {
                    //if requested resolution differs
                    if (_webCameras[deviceName].height != height || _webCameras[deviceName].width != width)
                    {
                        _webCameras[deviceName].Stop();
                        // Any caller still holding the old texture is left with a destroyed
                        // object.
                        Object.Destroy(_webCameras[deviceName].WebCamTex);
                        WebCamTexture webcamTexture = new WebCamTexture(deviceName, width, height, fps);
                        _webCameras[deviceName].WebCamTex = webcamTexture;
                        _webCameras[deviceName].width = width;
                        _webCameras[deviceName].height = height;
                        webcamTexture.Play();

                    }

                    return _webCameras[deviceName].WebCamTex;
                }
            }
            else
            {
                return null;
            }
        }

        public WebCamTexture GetWebCamByName(string deviceName, int width = 1920, int height = 1080, int fps = 30)
        {
            if (!_hasUserAuthorization)
            {
                return null;
            }

            //if webcam with name doesn't exist, return null
            WebCamDevice[] devices = WebCamTexture.devices;
            for (int i = 0; i < devices.Length; i++)
            {
                // Unlike GetWebCam, this returns a cached camera unchanged even when the requested
                // width, height or fps differ.
                if (devices[i].name == deviceName)
                {
                    //if webcam doesn't exist in the dictionary
                    if (!_webCameras.ContainsKey(deviceName))
                    {
                        //create new webcam
                        WebCamTexture webcamTexture = new WebCamTexture(deviceName, width, height, fps);
                        WebCam webcam = new WebCam(i, webcamTexture);
                        webcam.width = width;
                        webcam.height = height;
                        webcam.Play();

                        _webCameras.Add(deviceName, webcam);
                        return webcamTexture;
                    }


                    return _webCameras[deviceName].WebCamTex;
                }
            }
            // Also reached when no connected device has that name.
            return null;


        }

        public string[] GetWebCamDevicename()
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            string[] devicesNames = new string[devices.Length];

            for (int i = 0; i < devices.Length; i++)
            {
                devicesNames[i] = devices[i].name;
            }

            return devicesNames;
        }

        /// <summary>
        /// Builds textures with Unity's default size and rate, not the 1920x1080 at 30 used
        /// elsewhere. It always installs a new wrapper whose width and height are 0, so a later
        /// GetWebCam call with any nonzero size rebuilds the texture.
        /// </summary>
        public WebCamTexture ReconnectWebCam(int i)
        {
            if (!_hasUserAuthorization)
            {
                return null;
            }

            WebCamDevice[] devices = WebCamTexture.devices;
            if (i >= 0 && i < devices.Length)
            {
                string deviceName = devices[i].name;
                if (!_webCameras.ContainsKey(deviceName))
                {
                    WebCamTexture webcamTexture = new WebCamTexture(deviceName);
                    WebCam webcam = new WebCam(i, webcamTexture);
                    webcam.Play();
                    _webCameras.Add(deviceName, webcam);


                    return webcamTexture;
                }
                else
                {
                    _webCameras[deviceName].WebCamTex.Stop();
                    Object.Destroy(_webCameras[deviceName].WebCamTex);


                    WebCamTexture webcamTexture = new WebCamTexture(deviceName);

                    WebCam webcam = new WebCam(i, webcamTexture);
                    webcam.Play();
                    _webCameras[deviceName] = webcam;


                    return webcamTexture;
                }
            }
            else
            {
                return null;
            }
        }

        public static Texture2D GetTexture2D(WebCamTexture webCamTexture)
        {
            if (webCamTexture != null)
            {
                if (webCamTexture.isPlaying)
                {
                    // Sized from the live texture, this copies only the frame present at call time
                    // into a new Texture2D allocated on every call.
                    Texture2D texture2D = new Texture2D(webCamTexture.width, webCamTexture.height);
                    texture2D.SetPixels(webCamTexture.GetPixels());
                    texture2D.Apply();
                    return texture2D;
                }
            }
            // Null input or a texture that is not playing gives null.
            return null;
        }
    }
}
