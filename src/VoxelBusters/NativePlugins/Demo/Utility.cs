/*
 * Start captures a screenshot named Screenshot.png when the component starts, and
 * GetScreenshotPath returns that file name joined to Application.persistentDataPath.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
    public class Utility : MonoBehaviour
    {
        private void Start()
        {
            ScreenCapture.CaptureScreenshot("Screenshot.png");
        }

        public static string GetScreenshotPath()
        {
            return System.IO.Path.Combine(Application.persistentDataPath, "Screenshot.png");
        }
    }
}
