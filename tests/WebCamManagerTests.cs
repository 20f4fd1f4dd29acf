/*
 * Tests WebCamManager and the WebCam entry against the engine types in the UnityEngine namespace.
 * Each test makes its own manager through NewManager, which first replaces the static device list.
 * Initialized then runs InitWebCam to its end, and the tests expect cameras to open only after
 * that. The tests check how the manager turns indexes, names and requested sizes into playing
 * textures. They also cover how it replaces, stops and copies those textures.
 */
using System.Collections;
using System.Linq;
using Privizo.WebCam;
using UnityEngine;
using Xunit;

// The stand-in's devices are static, so the tests that set them must not run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebCamTests
{
    public class WebCamManagerTests
    {
        /// <summary>
        /// The device list must be replaced before the constructor runs, so the manager sees
        /// exactly these names. Their order is the index order, as ListsDevicesInOrder checks.
        /// </summary>
        static WebCamManager NewManager(params string[] names)
        {
            WebCamTexture.devices = names.Select(name => new WebCamDevice(name)).ToArray();
            return new WebCamManager();
        }

        // Drives the coroutine to its end, as the engine's StartCoroutine would.
        static WebCamManager Initialized(WebCamManager manager)
        {
            IEnumerator routine = manager.InitWebCam();
            while (routine.MoveNext())
            {
            }
            // Returning the same manager lets a test write Initialized(NewManager(...)) as one
            // expression.
            return manager;
        }

        [Fact]
        public void CamerasOpenOnlyAfterInitWebCam()
        {
            WebCamManager manager = NewManager("Front");
            // Before InitWebCam has run, every lookup gives null, even for a device that exists.
            Assert.Null(manager.GetWebCam(0));
            Assert.Null(manager.GetWebCamByName("Front"));
            Assert.Null(manager.ReconnectWebCam(0));

            Initialized(manager);
            Assert.NotNull(manager.GetWebCam(0));
            Assert.NotNull(manager.GetWebCamByName("Front"));
            Assert.NotNull(manager.ReconnectWebCam(0));
        }

        [Fact]
        public void ListsDevicesInOrder()
        {
            WebCamManager manager = NewManager("Front", "Back");
            Assert.Equal(2, manager.GetWebCamCount());
            Assert.Equal(new[] { "Front", "Back" }, manager.GetWebCamDevicename());
        }

        [Fact]
        public void GetWebCamOpensByIndexAndRebuildsOnNewSize()
        {
            WebCamManager manager = Initialized(NewManager("Front", "Back"));
            WebCamTexture back = manager.GetWebCam(1, 1280, 720);
            Assert.Equal("Back", back.deviceName);
            Assert.True(back.isPlaying);
            Assert.Equal((1280, 720), (back.width, back.height));
            // Asking again with the same size returns the very same texture, not a new one.
            Assert.Same(back, manager.GetWebCam(1, 1280, 720));

            // A different size builds a new texture and stops the old one. After 1280x720, asking
            // for 320x240 leaves back not playing.
            WebCamTexture smaller = manager.GetWebCam(1, 320, 240);
            Assert.NotSame(back, smaller);
            Assert.False(back.isPlaying);
            Assert.True(smaller.isPlaying);
            Assert.Equal((320, 240), (smaller.width, smaller.height));

            // With two devices only indexes 0 and 1 are valid. Both 2 and -1 are expected to give
            // null rather than throw.
            Assert.Null(manager.GetWebCam(2));
            Assert.Null(manager.GetWebCam(-1));
        }

        [Fact]
        public void GetWebCamByNameOpensTheNamedDevice()
        {
            WebCamManager manager = Initialized(NewManager("Front", "Back"));
            WebCamTexture back = manager.GetWebCamByName("Back");
            Assert.Equal("Back", back.deviceName);
            Assert.True(back.isPlaying);
            Assert.Same(back, manager.GetWebCamByName("Back"));
            Assert.Null(manager.GetWebCamByName("Side"));

            // The texture opened by name with a size is the one later returned by index for the
            // same size. Name and index lookups therefore reach the same entry.
            WebCamTexture front = manager.GetWebCamByName("Front", 1280, 720);
            Assert.Same(front, manager.GetWebCam(0, 1280, 720));
            Assert.True(front.isPlaying);
        }

        [Fact]
        public void ReconnectReplacesTheTextureAtTheDefaultSize()
        {
            WebCamManager manager = Initialized(NewManager("Front"));
            WebCamTexture old = manager.GetWebCam(0, 1280, 720);
            WebCamTexture fresh = manager.ReconnectWebCam(0);
            Assert.NotSame(old, fresh);
            Assert.False(old.isPlaying);
            Assert.True(fresh.isPlaying);
            // The size asked for earlier is not kept. The fresh texture is 640x480, the size the
            // one-name WebCamTexture constructor gives.
            Assert.Equal((640, 480), (fresh.width, fresh.height));
        }

        [Fact]
        public void StopStopsOneCameraAndStopAllEvery()
        {
            WebCamManager manager = Initialized(NewManager("Front", "Back"));
            WebCamTexture front = manager.GetWebCam(0);
            WebCamTexture back = manager.GetWebCamByName("Back");
            manager.Stop(1);
            Assert.True(front.isPlaying);
            Assert.False(back.isPlaying);

            // Playing back directly on the texture, outside the manager, shows that StopAll still
            // stops it.
            back.Play();
            manager.StopAll();
            Assert.False(front.isPlaying);
            Assert.False(back.isPlaying);
        }

        [Fact]
        public void GetTexture2DCopiesThePlayingFrame()
        {
            WebCamManager manager = Initialized(NewManager("Front"));
            // An 8x4 frame keeps the comparison down to 32 pixels.
            WebCamTexture front = manager.GetWebCam(0, 8, 4);
            Texture2D still = WebCamManager.GetTexture2D(front);
            Assert.Equal((8, 4), (still.width, still.height));
            Assert.Equal(front.GetPixels(), still.GetPixels());

            Assert.Null(WebCamManager.GetTexture2D(null));
            front.Stop();
            // A texture that has been stopped gives null, just as a null texture does.
            Assert.Null(WebCamManager.GetTexture2D(front));
        }

        [Fact]
        public void WebCamEntryReportsRateAndPlaysItsTexture()
        {
            WebCam webCam = new WebCam(0, new WebCamTexture("Front", 640, 480, 24));
            // The rate is passed in as the int 24 and read back as the float 24f.
            Assert.Equal(24f, webCam.CameraFPS);
            webCam.Play();
            Assert.True(webCam.WebCamTex.isPlaying);
            webCam.Stop();
            Assert.False(webCam.WebCamTex.isPlaying);
        }
    }
}
