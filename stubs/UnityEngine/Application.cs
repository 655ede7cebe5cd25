// Stand-in for UnityEngine.Application (Unity engine): LoadLevel switches scene at the end of the frame (through
// EngineLoop), loadedLevelName, Quit (sets EngineLoop.QuitRequested), platform, isPlaying, targetFrameRate,
// persistentDataPath / streamingAssetsPath (folders under the current directory).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_loadedLevelName = "";

        public static string loadedLevelName
        {
            get { return s_loadedLevelName; }
        }

        public static void LoadLevel(string name)
        {
            EngineLoop.s_pendingLevel = name;
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineLoop.QuitRequested = true;
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.WindowsPlayer; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static int targetFrameRate { get; set; } = -1;

        // The player's writable data folder: a folder under the current directory.
        public static string persistentDataPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "PersistentData"); }
        }

        // The shipped StreamingAssets folder: a folder under the current directory.
        public static string streamingAssetsPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets"); }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        XBOX360 = 10,
        PS3 = 9,
        Android = 11,
        NaCl = 12,
        LinuxPlayer = 13,
        FlashPlayer = 15,
        MetroPlayerX86 = 18,
        MetroPlayerX64 = 19,
        MetroPlayerARM = 20
    }
}
