// Stand-in for UnityEngine.Screen, Application, SystemInfo and Cursor: values the host sets (Unity is absent).
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        LandscapeLeft = 3,
        LandscapeRight = 4
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Unknown = 42
    }

    public enum CursorLockMode
    {
        Locked = 1
    }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor;
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static event LogCallback logMessageReceived;

        internal static void Log(string message, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
                handler(message, "", type);
        }

        public static void OpenURL(string url)
        {
            // This only logs the address. Unity hands it to the system, which opens it in a
            // browser or other handler.
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "device-0001";
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }
}
