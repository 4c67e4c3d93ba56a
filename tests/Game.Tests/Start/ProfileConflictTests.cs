/*
 * Runs two installs, each with its own data folder and a fresh start of the services, against one
 * server whose tutorial is set to step 3. The first install logs in to Facebook from Settings. The
 * second, on a new profile of its own, logs in as the same user and meets the conflict popup in
 * Loading. It then picks the right-hand profile and must end on Home playing the first install's
 * profile.
 */
using System;
using System.IO;
using System.Reflection;
using Game.Services;
using Scripts;
using UnityEngine;
using Xunit;
using GameServices = Game.Services.Services;

namespace Game.Tests.Start
{
    /// <summary>
    /// Two installs (two data folders) of the game, started as the player program starts it, log in to Facebook from
    /// Settings as the same user: the second meets the profile conflict.
    /// </summary>
    public class ProfileConflictTests : IDisposable
    {
        /// <summary>
        /// One server serves both installs, so the second install finds the account the first
        /// linked to Facebook.
        /// </summary>
        private readonly GameServer.Server server = GameServer.Server.Start(tutorialStep: 3);
        /// <summary>
        /// The process id keeps parallel test runs apart, and Dispose deletes the folder along with
        /// everything the installs wrote.
        /// </summary>
        private readonly string folders = Path.Combine(Path.GetTempPath(), "game-tests-conflict-" + Environment.ProcessId);

        public void Dispose()
        {
            server.Dispose();
            EngineLoop.Reset();
            GameServices.Current = null;
            Directory.Delete(folders, true);
        }

        /// <summary>A fresh app run on the install's own data folder, to Home.</summary>
        private IServices Install(string name)
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(folders, name));
            EngineLoop.Reset();
            GameServices.Current = null;
            // The initialization script keeps a private static flag. Clearing it by reflection
            // lets the next start initialize as it would on a fresh launch.
            typeof(InitializationScript).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            var services = Player.Scenes.Start(server.BaseUri);
            // The install counts as started only when the scene manager reports Home and a
            // HomeScene object exists, within 20 seconds.
            Assert.True(EngineLoop.RunUntil(() => services.SceneManager.CurrentScene == Scene.Home && UnityEngine.Object.FindObjectOfType<HomeScene>() != null, 20));
            return services;
        }

        /// <summary>Home's settings button, then the Facebook row's LOGIN.</summary>
        private static void LogInToFacebook()
        {
            UnityEngine.Object.FindObjectOfType<HomeScene>().OnSettingsButtonPressed();
            SettingScene settings = null;
            Assert.True(EngineLoop.RunUntil(() => (settings = UnityEngine.Object.FindObjectOfType<SettingScene>()) != null, 10));
            // One more frame runs before the Facebook row is pressed.
            EngineLoop.RunFrame();
            settings.FacebookLogin.OnButtonPressed();
        }

        [Fact]
        public void SecondInstallLoggingInAsTheSameFacebookUserChoosesTheFacebookProfile()
        {
            var first = Install("first");
            var firstName = first.GameModel.Profile.Name;
            LogInToFacebook();
            Assert.True(EngineLoop.RunUntil(() => first.SceneManager.CurrentScene == Scene.Home && UnityEngine.Object.FindObjectOfType<HomeScene>() != null, 20));
            Assert.True(first.FacebookAPI.IsLoggedIn);

            var second = Install("second");
            var secondName = second.GameModel.Profile.Name;
            Assert.NotEqual(firstName, secondName);
            Assert.False(second.FacebookAPI.IsLoggedIn);
            LogInToFacebook();
            LoadingScene loading = null;
            // Waits until the popup in Loading shows a left nickname, which means the conflict
            // data has arrived.
            Assert.True(EngineLoop.RunUntil(() => (loading = UnityEngine.Object.FindObjectOfType<LoadingScene>())?.ConflictPopup.LeftProfile.NicknameText.text.Length > 0, 20));

            // This install's profile on the left, the one the Facebook user plays on the right.
            var popup = loading.ConflictPopup;
            Assert.Equal(secondName, popup.LeftProfile.NicknameText.text);
            Assert.Equal(firstName, popup.RightProfile.NicknameText.text);
            // This is the first install's 2000 coins, shown with a thousands separator.
            Assert.Equal("2,000", popup.RightProfile.CoinsText.text);
            // Choosing the right profile and confirming switches this install to the first
            // install's profile, then returns to Home.
            popup.OnRightProfileSelected();
            popup.OnConfirmPressed();

            Assert.True(EngineLoop.RunUntil(() => second.SceneManager.CurrentScene == Scene.Home && UnityEngine.Object.FindObjectOfType<HomeScene>() != null, 20));
            Assert.Equal(firstName, second.GameModel.Profile.Name);
            Assert.Equal(firstName, second.UnityServices.Header.PlayerName.text);
            Assert.True(second.FacebookAPI.IsLoggedIn);
        }
    }
}
