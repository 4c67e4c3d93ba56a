// The host's part for the Facebook SDK's example menus (src/Facebook/Unity/Example): a scene holding the three menus
// on the engine stand-in, each menu's buttons pressed once, and what LogView shows and each menu's Status printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Facebook.Unity.Example;
using UnityEngine;

namespace FacebookMenus
{
    public static class Program
    {
        public static void Main()
        {
            // Its own data folder, so that its Facebook login is not the game's.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "FacebookMenus"));
            Debug.unityLogger.logEnabled = false;
            FB.Init();
            FB.LogInWithReadPermissions();

            var menus = typeof(Game.Services.FacebookAPI).Assembly.GetTypes().Where(type => type.IsSubclassOf(typeof(MenuBase))).ToArray();
            var loaded = new List<MenuBase>();
            EngineLoop.RegisterScene("FacebookMenus", menus, component => loaded.Add((MenuBase)component));
            UnityEngine.SceneManagement.SceneManager.LoadScene("FacebookMenus");
            foreach (var label in new[] { "Refresh Access Token", "Log FB App Event", "Get App Link", "Fetch Deferred App Link" })
            {
                ConsoleBase.Press(label);
            }
            for (int frame = 0; frame < 3; frame++)
            {
                EngineLoop.RunFrame(1f / 60);
            }

            Console.WriteLine("LogView:");
            foreach (var line in LogView.Lines)
            {
                Console.WriteLine("  " + line);
            }
            foreach (var menu in loaded.OrderBy(menu => menu.name))
            {
                Console.WriteLine(menu.name + ": " + (menu.Status ?? "(no status)"));
            }
            FB.LogOut();
        }
    }
}
