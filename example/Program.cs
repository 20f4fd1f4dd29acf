// Plays the host's part for WebCamManager: the cameras plugged in are the names given.
using Privizo.WebCam;
using UnityEngine;

if (args.Length == 0)
{
    Console.WriteLine("usage: dotnet run --project example -- \"Camera name\" [\"Another camera\" ...]");
    return;
}

// The devices are set before the manager is first fetched, the same order the tests use.
WebCamTexture.devices = args.Select(name => new WebCamDevice(name)).ToArray();
WebCamManager manager = WebCamManager.Instance;
// Expected to print null, because cameras open only after InitWebCam.
Console.WriteLine($"GetWebCam(0) before permission: {manager.GetWebCam(0)?.deviceName ?? "null"}");

// What the engine's StartCoroutine does: run InitWebCam to its end.
var init = manager.InitWebCam();
// The body is empty: each MoveNext call advances InitWebCam, and the loop ends when the routine
// finishes.
while (init.MoveNext())
{
}

Console.WriteLine($"{manager.GetWebCamCount()} cameras: {string.Join(", ", manager.GetWebCamDevicename())}");
WebCamTexture first = manager.GetWebCam(0, 1280, 720);
Print("GetWebCam(0, 1280, 720)", first);
WebCamTexture last = manager.GetWebCamByName(args[^1]);
Print($"GetWebCamByName(\"{args[^1]}\")", last);
// args.Length is one past the last index, so this is expected to print null.
Console.WriteLine($"GetWebCam({args.Length}): {manager.GetWebCam(args.Length)?.deviceName ?? "null"}");

Texture2D still = WebCamManager.GetTexture2D(first);
// The pixels are stored row by row, so the index is y * width + x, here x = 320 and y = 360. If
// the still matches the 1280x720 frame, r = 320/1280 = 0.25 and g = 360/720 = 0.5.
Color pixel = still.GetPixels()[360 * still.width + 320];
Console.WriteLine($"still: {still.width}x{still.height}, pixel (320, 360): r={pixel.r} g={pixel.g} b={pixel.b}");

manager.Stop(0);
// Expected to give a new playing texture at 640x480.
WebCamTexture reconnected = manager.ReconnectWebCam(0);
Print("ReconnectWebCam(0)", reconnected);
manager.StopAll();
Print("after StopAll", reconnected);
Print("after StopAll", last);

static void Print(string call, WebCamTexture texture)
{
    Console.WriteLine($"{call}: {texture.deviceName} {texture.width}x{texture.height} playing: {texture.isPlaying}");
}
