// Stand-in for the Unity engine: Application, Screen, Cursor and CursorLockMode (plain settings).
namespace UnityEngine
{
    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState = CursorLockMode.None;
        public static bool visible = true;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>Host-only: set by Quit; the host's run ends after that frame.</summary>
        public static bool quitRequested;

        /// <summary>Opens nothing: the address is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void Quit() { quitRequested = true; }

        internal static void ResetState()
        {
            quitRequested = false;
            targetFrameRate = -1;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Screen.width = 1920;
            Screen.height = 1080;
            Screen.fullScreen = true;
        }
    }
}
