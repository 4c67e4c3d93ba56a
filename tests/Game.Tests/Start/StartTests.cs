using System;
using System.IO;
using System.Reflection;
using Game.Localization;
using Game.Services;
using Scripts;
using Scripts.Tutorial;
using UnityEngine;
using Xunit;
using GameServices = Game.Services.Services;

namespace Game.Tests.Start
{
    /// <summary>
    /// The start as the player program joins it: the Loading scene, against the server stand-in, to the first
    /// screen the game asks for.
    /// </summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// Only StartAt sets this, so it is still null if a test fails before starting the server;
        /// Dispose checks for that.
        /// </summary>
        private GameServer.Server server;

        public StartTests()
        {
            // The folder name carries the process id, so each test process gets its own data
            // folder.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
            PlayerPrefs.DeleteAll();
            EngineLoop.Reset();
            GameServices.Current = null;
            // A new app run: InitializationScript hands the game data on once per run.
            typeof(InitializationScript).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        public void Dispose()
        {
            server?.Dispose();
            EngineLoop.Reset();
            GameServices.Current = null;
        }

        /// <summary>Starts the server stand-in and the game, as the README's command line does, and runs frames until reached.</summary>
        private IServices StartAt(int tutorialStep, Func<bool> reached, Action<GameServer.Server> prepare = null)
        {
            server = GameServer.Server.Start(tutorialStep: tutorialStep);
            // This runs before Player.Scenes.Start, so a forced status is already set when the
            // first request goes out.
            prepare?.Invoke(server);
            var services = Player.Scenes.Start(server.BaseUri);
            // The failure message names the current scene, which shows where the start stopped.
            Assert.True(EngineLoop.RunUntil(reached, 20), "not reached; at " + services.SceneManager.CurrentScene);
            return services;
        }

        [Fact]
        public void PlayerWhoseTutorialIsDoneReachesHomeWithTheServersNameAndCurrencyInTheHeader()
        {
            var services = StartAt(3, () => UnityEngine.Object.FindObjectOfType<HomeScene>() != null);

            Assert.Equal(Scene.Home, services.SceneManager.CurrentScene);
            var header = services.UnityServices.Header;
            Assert.StartsWith("PLAYER", header.PlayerName.text);
            Assert.Equal(services.GameModel.Profile.Name, header.PlayerName.text);
            // Coins are shown with a thousands separator, so 2000 reads as "2,000".
            Assert.Equal("2,000", header.CoinsCurrency.text);
            Assert.Equal("100", header.GemsCurrency.text);
            Assert.Contains(Player.Scenes.Texts(), t => t.Path == "HomeScene/TrophiesAmount" && t.Text == "0");
            Assert.Null(TutorialScript.Current);
        }

        [Fact]
        public void NewPlayerEntersTheTutorialQuiz()
        {
            QuizManager quiz = null;
            // The lambda stores what it finds in quiz. If no QuizManager exists yet, ?. yields
            // null, which is not > 0, so frames keep running.
            var services = StartAt(0, () => (quiz = UnityEngine.Object.FindObjectOfType<QuizManager>())?.Question.text.Length > 0);

            Assert.Equal(Scene.Quiz, services.SceneManager.CurrentScene);
            Assert.NotNull(TutorialScript.Current);
            // The tutorial's own game, its first question of three, with four answers to tap.
            Assert.NotNull(quiz.TutorialGame);
            Assert.Equal("QUESTION 1/3", quiz.QuestionTitle.text);
            Assert.All(new[] { quiz.AnswerButton0, quiz.AnswerButton1, quiz.AnswerButton2, quiz.AnswerButton3 },
                button => Assert.NotEmpty(button.GetComponentInChildren<UnityEngine.UI.Text>().text));
        }

        [Fact]
        public void UpdateRequiredAnswerShowsTheUpdateMessage()
        {
            LoadingScene loading = null;
            var services = StartAt(3, () => (loading = UnityEngine.Object.FindObjectOfType<LoadingScene>())?.UpdateButton.activeSelf == true,
                s => s.ForceStatus("/online", 412));

            Assert.Equal(LocalizedString.NEW_VERSION_IS_AVAILABLE.Get(), loading.Message.text);
            Assert.True(loading.MessageLayout.activeSelf);
            Assert.Equal(Scene.Loading, services.SceneManager.CurrentScene);
        }
    }
}
