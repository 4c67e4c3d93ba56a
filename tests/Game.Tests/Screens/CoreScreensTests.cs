/*
 * Drives the core screens through their scripts on a frame loop the tests step by hand. Each test
 * logs in and loads server data where it needs them, creates a screen's root object, calls the
 * same handlers a tap would, and then runs frames with Frames or RunUntil until a condition holds.
 * Server replies and tweens therefore resolve without real input. The tests cover the tutorial and
 * networked quizzes, frozen and blacked-out answers, nickname checks, settings kept across a
 * restart, server switching through a DispatchProxy, pack slots, a wrapping progress bar and
 * countdowns.
 */
using System;
using System.Linq;
using System.Reflection;
using Commons.Unity.UI;
using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using Game.Tests.ServiceTests;
using Scripts;
using Scripts.Debugging;
using Scripts.Quiz;
using Scripts.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using GameServices = Game.Services.Services;
using PackSlot = Scripts.UI.PackSlot;
using SlotData = Game.Model.Shared.PackSlot;

namespace Game.Tests.Screens
{
    /// <summary>
    /// The core screens through their scripts, created as a scene load creates them, on the frame
    /// loop, against the game server stand-in.
    /// </summary>
    public class CoreScreensTests : ServerTest
    {
        /// <summary>
        /// The array position is used as the answer index, so these must stay in button order 0 to
        /// 3.
        /// </summary>
        private static AnswerButton[] Answers(QuizManager quiz) =>
            new[] { quiz.AnswerButton0, quiz.AnswerButton1, quiz.AnswerButton2, quiz.AnswerButton3 };

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TutorialQuizAgainstTheBotIsWonOrLost(bool win)
        {
            // The test relies on tutorial step 2 leading Activate to the quiz against the bot; the
            // wait below checks that by requiring TutorialGame.
            PlayerPrefs.SetInt("TutorialStep", 2);
            Services.UnityServices.TutorialScriptInstance.Activate();
            QuizManager quiz = null;
            // The quiz is captured inside the condition so the rest of the test uses the instance
            // that was found.
            Assert.True(Frames(() => (quiz = UnityEngine.Object.FindObjectOfType<QuizManager>()) != null && quiz.TutorialGame != null && quiz.AnswersLayout.activeSelf));

            // The first round waits for the hint; then every question is answered once.
            quiz.PowerupButton0.OnClickCallback(quiz.PowerupButton0);
            Assert.True(Frames(() =>
            {
                // Clicking only when no button is Waiting and the answers are showing keeps clicks
                // out of the gaps between questions.
                if (quiz.AnswerButton0.CurrentState != AnswerButton.State.Waiting && quiz.AnswersLayout.activeSelf)
                {
                    var correct = quiz.TutorialGame.CorrectAnswerIdx;
                    // For a loss the index after the correct one is picked, wrapping at 4: a
                    // correct answer of 3 gives (3 + 1) % 4 = 0, which is a different button.
                    var pick = Answers(quiz)[win ? correct : (correct + 1) % 4];
                    pick.OnAnswerClicked(pick);
                }
                // Results appearing in the model is the signal that the match is over; 60 is the
                // limit given to Frames.
                return Model.LastPlayedGameResults != null;
            }, 60));

            Assert.Equal(win ? GameOutcome.Won : GameOutcome.Lost, Model.LastPlayedGameResults.Outcome);
            Assert.Equal(Scene.Results, Services.SceneManager.CurrentScene);
            // A win is saved as the way on to the nickname; a loss replays the match.
            Assert.Equal(win ? 7000 : 0, PlayerPrefs.GetInt("TutorialState"));
            Assert.Equal(win ? Scene.Nickname : Scene.Quiz, Services.UnityServices.TutorialScriptInstance.GetTargetScene());
        }

        [Fact]
        public void NetworkedQuizIsAnsweredToTheEndAndLeadsToResults()
        {
            // Three rounds with a 300 ms intermission keep the whole match short enough for the
            // frame limit below.
            Server.Quiz.Rounds = 3;
            Server.Quiz.IntermissionMs = 300;
            LogIn();
            LoadServerData();
            // Both scenes are registered with the loop so the scene manager can build their roots;
            // the Results root has its Scene field set to Results when it is created.
            EngineLoop.RegisterScene("ParentHome", new[] { typeof(MultiSceneManager) });
            EngineLoop.RegisterScene("Results", new[] { typeof(ResultsScene) }, c => ((ResultsScene)c).Scene = Scene.Results);
            // The quiz scene is loaded only from the start callback, after the game has been
            // arranged with the server.
            Game.StartNewMultiPlayerGame(r => Services.SceneManager.ChangeScene(Scene.Quiz, Scene.Home));

            Assert.True(Frames(() =>
            {
                var quiz = UnityEngine.Object.FindObjectOfType<QuizManager>();
                // Only answer 1 is clicked, and only while it is Normal, so each question is
                // answered at most once whether that answer is right or wrong.
                if (quiz != null && quiz.AnswersLayout.activeSelf && quiz.AnswerButton1.CurrentState == AnswerButton.State.Normal)
                {
                    quiz.AnswerButton1.OnAnswerClicked(quiz.AnswerButton1);
                }
                return UnityEngine.Object.FindObjectOfType<ResultsScene>() != null;
            }, 40));

            var results = UnityEngine.Object.FindObjectOfType<ResultsScene>();
            Assert.True(Frames(() => results.XpProgressBar.gameObject.activeSelf));
            Assert.Equal(Scene.Results, Services.SceneManager.CurrentScene);
            // Either outcome is accepted because answer 1 may be right or wrong in any round.
            Assert.True(results.VictoryMessageLayout.activeSelf || results.DefeatMessageLayout.activeSelf);
            Assert.Equal(Model.Profile.Name, results.PlayerName.text);
            Assert.False(string.IsNullOrEmpty(results.OpponentName.text));
        }

        [Fact]
        public void FrozenAnswersFadeOutOverTheDurationAndInAfterTheirDelay()
        {
            // DebugTestScript supplies answer buttons with overlays, so freeze timing can be
            // checked without a quiz running.
            var test = (DebugTestScript)EngineLoop.CreateSceneObject("TestScene", typeof(DebugTestScript));
            // The alpha of each button's overlay image is what the freeze fades.
            float Overlay(AnswerButton button) => button.transform.Find("overlayImage").GetComponent<Image>().color.a;
            EngineLoop.RunFrame(0.1f);
            test.Freeze();
            EngineLoop.RunFrame(1f);
            test.EndFreeze();
            EngineLoop.RunFrame(0.1f);
            // After a 1 s frame frozen, EndFreeze followed by one 0.1 s frame leaves the overlay
            // part way, strictly between its two ends.
            Assert.InRange(Overlay(test.AnswerButton1), 0.1f, 0.9f);

            EngineLoop.RunFrame(1f);
            test.Freeze();
            EngineLoop.RunFrame(0.1f);
            // After another full second, a fresh freeze checked 0.1 s in still shows no overlay,
            // so the fade does not begin with the freeze itself.
            Assert.Equal(0f, Overlay(test.AnswerButton4));
        }

        [Fact]
        public void BlackedOutAnswerShowsItsTextWhenDisabled()
        {
            var answer = ((DebugTestScript)EngineLoop.CreateSceneObject("TestScene", typeof(DebugTestScript))).AnswerButton1;
            answer.ChangeState(AnswerButton.State.Normal);
            // Blackout is applied while the button is Normal; the later Disabled state must not
            // hide the text.
            answer.OnBlackout();
            answer.ChangeState(AnswerButton.State.Disabled);
            Assert.True(answer.GetComponentInChildren<Text>().enabled);
        }

        [Fact]
        public void NicknameTakenIsRefusedAndAFreeOneIsAppliedAndShownInTheHeader()
        {
            LogIn();
            LoadServerData();
            var popup = Make<NicknamePopup>();
            // Without this listener, changing the field's text would not reach the popup's name
            // checks.
            popup.NicknameInputField.onValueChanged.AddListener(popup.OnTextChanged);
            EngineLoop.RunFrame(0.1f);

            // A short name cleared before its check comes: no error is left.
            popup.NicknameInputField.text = "ab";
            popup.NicknameInputField.text = "";
            // A run whose condition stays false only lets time pass, so a late reply for the
            // cleared name would have had time to set an error.
            Frames(() => false, 0.5);
            Assert.Equal("", popup.ErrorMessageText.text);

            // Two quick edits: the first check is cancelled, the second one is made.
            popup.NicknameInputField.text = "rook";
            popup.NicknameInputField.text = "rookie";
            // The error text appearing shows that a reply arrived for the last edit.
            Assert.True(Frames(() => popup.ErrorMessageText.text != ""));
            Assert.Equal(LocalizedString.SCREEN_NICKNAME_NAME_TAKEN.Get(), popup.ErrorMessageText.text);
            Assert.False(popup.OkButton.interactable);

            popup.NicknameInputField.text = "quiz fan";
            Assert.True(Frames(() => popup.OkButton.interactable));
            popup.OnOkButtonPressed();
            // The name is stored upper-cased, so the model is compared with QUIZ FAN.
            Assert.True(Frames(() => Model.Profile.Name == "QUIZ FAN"));
            Assert.Equal("QUIZ FAN", Services.UnityServices.Header.PlayerName.text);
            Assert.Equal(Scene.Home, Services.SceneManager.CurrentScene);
        }

        [Fact]
        public void SettingsSwitchesAreKeptAcrossARestart()
        {
            LogIn();
            // Builds a settings screen with an EventSystem and FacebookAPI made next to it, then
            // runs one frame so it can show the current settings.
            SettingScene Open()
            {
                Make<EventSystem>();
                Make<FacebookAPI>();
                var made = Make<SettingScene>();
                EngineLoop.RunFrame(0.1f);
                return made;
            }
            var settings = Open();
            // Each toggle is selected in the event system before its button is pressed, as a tap
            // would select it.
            EventSystem.current.SetSelectedGameObject(settings.MusicToggle.gameObject);
            settings.MusicOn.OnButtonPressed();
            EventSystem.current.SetSelectedGameObject(settings.SoundToggle.gameObject);
            settings.SoundOn.OnButtonPressed();
            Assert.Equal(LocalizedString.OFF.Get(), settings.MusicOn.ButtonText.text);

            // The language row names the language and switches it.
            Assert.Equal("ENGLISH", settings.Language.ButtonText.text);
            settings.Language.OnButtonPressed();
            Assert.Equal(DisplayLanguage.Turkish, Services.LocalizationManager.DisplayLanguage);
            Assert.Equal(LocalizedString.TURKISH.Get(), settings.Language.ButtonText.text);
            settings.Language.OnButtonPressed();
            // A second press returns to English, so the row cycles between the two languages.
            Assert.Equal("ENGLISH", settings.Language.ButtonText.text);

            // The loop is cleared and Current is set to null, and the test relies on the next read
            // of Current giving fresh services, as a restart would; only settings stored in
            // PlayerPrefs can then carry the two switches over.
            EngineLoop.Reset();
            GameServices.Current = null;
            // Called before the screen opens, so the sound manager has read the stored switches by
            // the time the screen reads them.
            GameServices.Current.SoundManager.CheckSettings();
            settings = Open();
            Assert.False(GameServices.Current.SoundManager.IsMusicOn || GameServices.Current.SoundManager.IsSoundOn);
            Assert.Equal(LocalizedString.OFF.Get(), settings.MusicOn.ButtonText.text);
            Assert.Equal(LocalizedString.OFF.Get(), settings.SoundOn.ButtonText.text);
            Assert.False(settings.MusicToggle.isOn || settings.SoundToggle.isOn);
        }

        /// <summary>
        /// Stands between the game and its services as a hosts file would: the servers the Debug
        /// screen offers are all answered by the local stand-in.
        /// </summary>
        public class LocalHosts : DispatchProxy
        {
            public IServices Real;
            public Uri Local;
            public Uri Asked;

            /// <summary>
            /// Forwards every IServices call to Real; only SwitchCommandServer is rewritten,
            /// recording the requested URI in Asked and passing Local instead, so the game keeps
            /// talking to the local server.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == nameof(IServices.SwitchCommandServer))
                {
                    Asked = (Uri)args[0];
                    args = new object[] { Local };
                }
                // Runs the real member with the original or rewritten arguments and returns its
                // result unchanged.
                return method.Invoke(Real, args);
            }
        }

        [Fact]
        public void DebugScreenSwitchesTheServer()
        {
            LogIn();
            // The proxy's runtime type is LocalHosts, which is why its fields are set through
            // casts to object.
            var hosts = DispatchProxy.Create<IServices, LocalHosts>();
            ((LocalHosts)(object)hosts).Real = Services;
            ((LocalHosts)(object)hosts).Local = Server.BaseUri;
            // Installing the proxy as Current routes the Debug screen's service calls through it.
            GameServices.Current = hosts;
            var debug = Make<DebugSettings>();
            EngineLoop.RunFrame(0.1f);

            debug.ChangeServer(2);
            // Asked holds the host the screen requested before the proxy replaced it.
            Assert.Equal("box.dev.quizstudio.example", ((LocalHosts)(object)hosts).Asked.Host);
            // The user state is reloaded from the server switched to.
            Assert.True(Frames(() => Model.Leaderboards.Version != null));

            UnityEngine.Object.Destroy(debug.gameObject);
            debug = Make<DebugSettings>();
            EngineLoop.RunFrame(0.1f);
            // A new Debug screen shows the server chosen earlier, so the choice outlives the
            // screen that made it.
            Assert.Equal(2, debug.serverDropdown.value);
            debug.ChangeServer(0);
            Assert.Equal("box.quizgame.example", ((LocalHosts)(object)hosts).Asked.Host);
        }

        [Fact]
        public void SlotManagerRequestsBySlotState()
        {
            LogIn();
            LoadServerData();
            var slots = Make<SlotManager>();
            EngineLoop.RunFrame(0.1f);
            var popup = slots.PackSlotPopup;
            // Taken before any purchase, so opening a slot now can be checked against it.
            int gems = Model.Currency.Gems;

            // Empty: nothing. Locked, none unlocking: starts unlocking.
            slots.Slot2.OnUserAction();
            slots.Slot1.OnUserAction();
            Assert.True(Frames(() => slots.Slot1.GetState() == PackSlot.State.Unlocking));
            Assert.Equal(PackSlot.State.Empty, slots.Slot2.GetState());

            // Locked while another unlocks: only the popup, with the unlock time.
            slots.Slot2.SetPack(JsonUtility.FromJson<SlotData>("{\"index\":2,\"type\":1,\"seconds\":3600,\"state\":2,\"league\":2}"));
            slots.Slot2.OnUserAction();
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal(LocalizedString.UNLOCKING_TAKES.Get(), popup.TimeLeftLabel.text);
            // The open-now price shown in the popup is the same text as the slot's own amount.
            Assert.Equal(slots.Slot2.AmountText.text, popup.OpenNowCostText.text);
            popup.Hide();

            // Unlocking: the popup opens it now for gems.
            slots.Slot1.OnUserAction();
            Assert.Equal(LocalizedString.TIME_LEFT.Get(), popup.TimeLeftLabel.text);
            popup.OnOpenNowPressed();
            Assert.False(popup.gameObject.activeSelf);
            Assert.True(Frames(() => slots.Slot1.GetState() == PackSlot.State.Unlocked));
            // Opening now is paid in gems, so the balance must end below the one taken at the
            // start.
            Assert.True(Model.Currency.Gems < gems);

            // Unlocked: claimed, and the pack is opened.
            slots.Slot1.OnUserAction();
            Assert.True(Frames(() => Services.SceneManager.CurrentScene == Scene.PackOpening));
            // Claiming also empties the slot the pack came from.
            Assert.Equal(PackSlot.State.Empty, slots.Slot1.GetState());
        }

        [Fact]
        public void ProgressBarWrapsPastItsMaximum()
        {
            var bar = Make<ProgressBarScript>();
            var achievement = JsonUtility.FromJson<AchievementProgress>("{\"currentProgress\":60,\"lastSeenProgress\":5,\"progressLevels\":[10,50,100]}");
            // The formatter gets start, value and end and prints value/end, e.g. 60/100 when the
            // tween finishes.
            bar.SetRange(0, 10, 5, (start, value, end) => value + "/" + end);
            // 5 within the range 0 to 10 fills half the bar.
            Assert.Equal(0.5f, bar.Bar.fillAmount);
            var levels = new System.Collections.Generic.List<int>();
            bool done = false;

            // From the last seen 5, the tween crosses the thresholds 10 and 50, reporting levels 1
            // and 2, and stops at 60 in the band from 50 to 100.
            bar.TweenValueWithWrapping(achievement, () => done = true, levels.Add);

            Assert.True(Frames(() => done));
            Assert.Equal(new[] { 1, 2 }, levels);
            Assert.Equal("60/100", bar.ValueText.text);
            // (60 - 50) / (100 - 50) = 0.2, compared to three decimal places.
            Assert.Equal(0.2f, bar.Bar.fillAmount, 3);
        }

        [Fact]
        public void CountdownsShowTheTimeLeftAndEndOnce()
        {
            var countdown = Make<RealTimeCountdown>();
            countdown.SetSpecialCharactersSize(28);
            // 90000 + 3600 + 30 s is 1 day, 2 hours and 30 seconds; only the two largest units are
            // shown, each unit letter sized 28.
            countdown.SetTimer(DateTime.UtcNow.AddSeconds(90000 + 3600 + 30));
            Assert.Equal("1<size=28>D</size> 2<size=28>H</size>", countdown.TimerText.text);
            int elapsed = 0;
            countdown.OnElapsed = () => elapsed++;
            countdown.SetTimer(DateTime.UtcNow.AddSeconds(1));
            // Setting a timer alone does not count it down: 1.5 of run time past a one-second end
            // raises nothing until IsRunning is set.
            Assert.False(Frames(() => elapsed > 0, 1.5));
            countdown.IsRunning = true;
            Assert.True(EngineLoop.RunUntil(() => elapsed > 0, 3));
            // Running on after the end shows that OnElapsed is not raised a second time.
            Frames(() => false, 0.2);
            Assert.Equal(1, elapsed);
            Assert.Equal("0<size=28>M</size> 0<size=28>S</size>", countdown.TimerText.text);

            // endsOn is in milliseconds since the Unix epoch, 125 s from now, which the season
            // timer shows as 2 minutes and 5 seconds.
            Model.SeasonState = JsonUtility.FromJson<SeasonState>("{\"endsOn\":" + (long)(DateTime.UtcNow.AddSeconds(125) - Commons.UnixEpoch.Zero).TotalMilliseconds + "}");
            var season = Make<SeasonEndTimer>();
            season.StartTimer(() => { });
            Assert.Equal(LocalizedString.SEASON_ENDS_IN.Get() + " 2M 5S", season.TimerText.text);

            var timer = Make<TimerScript>();
            var ticks = new System.Collections.Generic.List<int>();
            timer.OnTick = ticks.Add;
            timer.SetTimer(DateTime.UtcNow.AddSeconds(2));
            Assert.True(EngineLoop.RunUntil(() => ticks.Contains(0), 4));
            // A timer 2 s out ticks each whole second down to 0, giving 2, 1, 0.
            Assert.Equal(new[] { 2, 1, 0 }, ticks);
            timer.SetTimer(DateTime.UtcNow.AddSeconds(5));
            timer.Pause();
            EngineLoop.RunFrame();
            // While paused a frame adds no tick, so the count stays at 3.
            Assert.Equal(3, ticks.Count);
            timer.Resume();
            EngineLoop.RunFrame();
            // Resuming ticks at once with the new timer's 5 seconds left.
            Assert.Equal(5, ticks.Last());
        }
    }
}
