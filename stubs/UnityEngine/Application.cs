// Stand-in for the Unity engine, not the engine: authorization is granted at once, as on desktop.
namespace UnityEngine
{
    public enum UserAuthorization
    {
        WebCam = 1
    }

    public class AsyncOperation
    {
    }

    public static class Application
    {
        static UserAuthorization granted;

        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            granted |= mode;
            return new AsyncOperation();
        }

        public static bool HasUserAuthorization(UserAuthorization mode)
        {
            return (granted & mode) == mode;
        }
    }
}
