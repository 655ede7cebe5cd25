// Stand-in for the Unity engine's device and input APIs (Screen, SystemInfo, Input, KeyCode, SleepTimeout,
// Handheld, FullScreenMovieControlMode): fixed plain values of a 960x640 screen with no touch and no key pressed;
// the left mouse button goes down and up only in the frame of a tap that the host or a test gives (EngineLoop.Tap);
// Handheld.PlayFullScreenMovie plays nothing.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 960; }
        }

        public static int height
        {
            get { return 640; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Stand-in PC"; }
        }

        public static string deviceUniqueIdentifier
        {
            get { return "standin-device-0001"; }
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static Vector3 acceleration
        {
            get { return Vector3.zero; }
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        // The frame of the player's tap (EngineLoop.Tap): the left button goes down and up in it.
        internal static int s_tapFrame = -1;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_tapFrame == EngineLoop.FrameCount;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_tapFrame == EngineLoop.FrameCount;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        T = 116
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie " + path);
            return true;
        }
    }
}

public enum FullScreenMovieControlMode
{
    CancelOnInput = 2
}
