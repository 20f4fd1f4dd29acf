// Stand-in for the Unity engine, not the engine: there are no native resources here to release.
namespace UnityEngine
{
    public class Object
    {
        public static void Destroy(Object obj)
        {
        }
    }
}
