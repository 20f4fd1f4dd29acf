// Stand-in for the Unity engine, not the engine: a texture that keeps its pixels in memory.
namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Texture2D
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        public void SetPixels(Color[] colors)
        {
            pixels = (Color[])colors.Clone();
        }

        /// <summary>
        /// There is no graphics card to upload to here.
        /// </summary>
        public void Apply()
        {
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }
    }
}
