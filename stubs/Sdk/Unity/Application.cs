// Stand-in for UnityEngine.Application, Screen, SleepTimeout, SystemInfo, GUIUtility and ScreenCapture (the engine is not here): a desktop player; a URL to open is written to the log.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public class Application
    {
        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
            : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer
            : RuntimePlatform.LinuxPlayer;

        public static bool isPlaying => true;

        public static string version => "1.0";

        public static string unityVersion => "stand-in";

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>UNITY_PERSISTENT_DATA_PATH if set (tests point it at a temp folder), else a folder under the user's local app data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "Game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Opens nothing; writes the URL to the device's log (standard error), whether or not the game's log is on.</summary>
        public static void OpenURL(string url)
        {
            Console.Error.WriteLine("[device] open URL " + url);
        }

        /// <summary>Sends OnApplicationQuit to the running behaviours; the program decides when to stop running frames.</summary>
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
        }
    }

    /// <summary>A portrait phone screen.</summary>
    public sealed class Screen
    {
        public static int width => 1080;

        public static int height => 1920;

        public static float dpi => 400f;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class SystemInfo
    {
        /// <summary>A GUID made on first use and kept in a file under persistentDataPath.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(file))
                {
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file).Trim();
            }
        }

        public static string deviceModel => "Desktop";

        public static DeviceType deviceType => DeviceType.Desktop;
    }

    public sealed class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class ScreenCapture
    {
        /// <summary>Nothing is drawn, so nothing is written.</summary>
        public static void CaptureScreenshot(string filename)
        {
        }
    }
}
