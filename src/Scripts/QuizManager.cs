/*
 * Runs one quiz match on screen, from the matchmaking queue through each round to the results, by
 * polling a game protocol manager every frame. Update first drains the inbound messages, which
 * fill fields and move a round state, and then UpdateLocalState advances that state by comparing
 * real time with the intermission and round timers. A round moves through PrepReceived,
 * QuizIncoming, QuizReceived and QuizShow to QuizInProgress (or its tutorial variant), then
 * PlayerRoundEnded and PrepIncoming. End is reached either from the OVER message or after six
 * seconds pass with no new PREP. Timed effects (freeze, blackout, rush and the attack-button
 * cooldown) are kept as real-time end stamps, where 0 means inactive, and are cleared when the
 * player's round ends. In a tutorial a local protocol manager stands in for the network one, and
 * the results are built locally instead of fetched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Commons.Unity.Logging;
using DG.Tweening;
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Protocol.Inbound;
using Game.Protocol.Inbound.Powerups;
using Game.Protocol.Outbound;
using Game.Services;
using JetBrains.Annotations;
using Scripts.Quiz;
using Scripts.Tutorial;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts {
    /// <summary>
    /// Registers itself as the scene's back-navigation handler in Awake and unregisters in
    /// OnDestroy. All match state lives in this one component, so its fields must be read together
    /// with the message that last set them.
    /// </summary>
    public sealed class QuizManager : MonoBehaviour, IBackNavigationHandler {
        private const string TAG = "QuizManager";
        /// <summary>
        /// The intermission appears once fewer than this many seconds remain on the intermission
        /// timer. For example, with the timer reaching zero at t=100 s it appears after t=97 s. The
        /// first intermission can appear earlier, as soon as the queue animation has ended.
        /// </summary>
        private const float INTERMISSION_COUNTDOWN_MAX_SECONDS = 3;
        private static readonly UnityDebugLogger Log = Services.Current.UnityDebugLogger;
        private readonly GameModel gameModel = Services.Current.GameModel;
        private readonly GameSounds gameSounds = Services.Current.GameModel.GameSounds;
        private readonly SoundManager soundManager = Services.Current.SoundManager;
        private readonly AnalyticsManager analyticsManager = Services.Current.AnalyticsManager;
        /// <summary>
        /// StartGame swaps this for a tutorial manager, and RestartGame swaps it for a fresh
        /// network manager. Every send, receive, readiness check and error check goes through
        /// whichever instance is current.
        /// </summary>
        private IGameProtocolManager game = new GameProtocolManager();
        [CanBeNull] public TutorialGameProtocolManager TutorialGame { get; private set; }
        [CanBeNull] private TutorialScript tutorial => TutorialScript.Current;
        /// <summary>
        /// Starts as Init, the enum default, which UpdateLocalState has no case for, so nothing is
        /// driven until the first PREP arrives.
        /// </summary>
        private State state;
        private float queueStartedTime;
        /// <summary>
        /// Counts reconnection attempts since the last StartGame; RestartGame stops retrying once
        /// it reaches 10.
        /// </summary>
        private int restarts;
        /// <summary>
        /// Zero-based round index taken from the latest PREP. QUIZ, ANSW, TRUE, THEY, PUxx and ATxx
        /// messages carrying any other round are dropped.
        /// </summary>
        private int round;
        /// <summary>
        /// Used only for the progress bar and the question title; a tutorial replaces the default
        /// of 7 with its own round count.
        /// </summary>
        private int totalRounds = 7;
        private int roundDuration;
        [CanBeNull] private PrepMessage prep;
        [CanBeNull] private QuizMessage quiz;
        /// <summary>
        /// Set on the first multiplayer StartNewGame. On a later call, which is a reconnect, the
        /// queue animation is skipped and the header is shown directly.
        /// </summary>
        private bool queueShown;
        /// <summary>
        /// Real time at which the round ended; PrepIncoming ends the game if no PREP arrives within
        /// 6 seconds of this.
        /// </summary>
        private float prepIncomingStartTime;
        private bool firstIntermission = true;
        /// <summary>
        /// Power-up counts are read only from the first PREP; later PREPs, including those after a
        /// reconnect, leave the counts as the buttons hold them.
        /// </summary>
        private bool firstPrep = true;
        /// <summary>
        /// Real time at which the round timer hits zero, used for the TimeLeftMs analytics. A
        /// timewarp rescale does not update it, so time-left figures keep measuring against the
        /// unrescaled end.
        /// </summary>
        private float endOfQuizTime;
        /// <summary>
        /// Real-time end stamps; 0 means the effect or cooldown is inactive, and each End method
        /// resets its own stamp to 0.
        /// </summary>
        private float attackPowerupButtonEndTime;
        private float freezeEndTime;
        private float blackoutEndTime;
        private float rushEndTime;
        /// <summary>
        /// Marks the switch from queue to match. Before the GAME message, errors, pause, quit and
        /// cancel all leave the queue. After it, errors trigger a reconnect and cancel is ignored.
        /// </summary>
        private bool gameMessageReceived;
        private bool canAnswer;
        /// <summary>
        /// Also silences OnTimerTick. It starts true in StartGame, so no tick sounds play before
        /// the first round opens.
        /// </summary>
        private bool playerAnswered;
        private bool opponentAnswered;
        private bool singlePlayer;
        /// <summary>
        /// Assigned only from a tutorial manager, so it stays false for network games.
        /// </summary>
        private bool isBotGame;
        /// <summary>
        /// Rush on the player drives the alternating tick sounds; rush on the opponent keeps their
        /// rush overlay up after the attack cooldown expires.
        /// </summary>
        private bool rushActiveOnPlayer;
        private bool rushActiveOnOpponent;
        /// <summary>
        /// English label of the assist used this round, cleared on each PREP and attached to that
        /// round's TRUE analytics.
        /// </summary>
        private string assistPowerupUsed;
        /// <summary>
        /// A struct held in a field, so the increments below change it in place. It feeds the
        /// end-of-game analytics and the tutorial outcome.
        /// </summary>
        private GameAnalytics gameAnalytics;
        public float FadeOutDuration = 0.5f;
        public float FadeInDuration = 1f;
        [Header("Effects")]
        public Color DefaultScoreHexColor = Color.white;
        public Color CorrectAnswerColor = Color.white;
        public Color WrongAnswerColor = Color.white;
        public Color FreezeColor = Color.white;
        public Color BlackoutColor = Color.white;
        public Color TimewarpColor = Color.white;
        public Color FreezeIconColor = Color.white;
        public Color BlackoutIconColor = Color.white;
        public Color RushIconColor = Color.white;
        /// <summary>
        /// Also used to fade out answers removed by assist hints.
        /// </summary>
        private float FreezeFadeDuration = 0.5f;
        private Ease FreezeFadeEase = Ease.InCubic;
        private AnswerButton[] answerButtons;
        private PowerupButton[] powerupButtons;
        /// <summary>
        /// Maps the ids of the player's selected power-ups to their slot buttons, so a PUxx
        /// confirmation can find the button to consume.
        /// </summary>
        private IDictionary<PowerupId, PowerupButton> powerupButtonMap;
        // Queue
        public Animator QueueAnimator;
        /// <summary>
        /// Read only in PrepReceived, where, together with firstIntermission, it lets the first
        /// intermission appear as soon as it is true.
        /// </summary>
        public bool QueueAnimationEnded;
        [Header("Header")]
        public QuizProgressBar QuizProgressBar;
        public GameObject HeaderLayout;
        public GameObject OpponentHeaderLayout;
        public AvatarScript PlayerAvatar;
        public AvatarScript OpponentAvatar;
        public Text PlayerName;
        public Text OpponentName;
        public Image PlayerScoreHex;
        public Text PlayerScore;
        public Image OpponentScoreHex;
        public Text OpponentScore;
        public Image PlayerShield;
        public Image OpponentShield;
        public Image PlayerDebuff;
        public Image OpponentDebuff;
        public Commons.Unity.UI.TimerScript Timer;
        [Header("Backgrounds")]
        public Graphic IntermissionBackground;
        public Graphic QuizBackground;
        public FreezeEffectOverlay FreezeEffectOverlay;
        public BlackoutEffectOverlay BlackoutEffectOverlay;
        public RushEffectOverlay RushEffectOverlay;
        public FreezeEffectOverlay OpponentFreezeEffectOverlay;
        public BlackoutEffectOverlay OpponentBlackoutEffectOverlay;
        public RushEffectOverlay OpponentRushEffectOverlay;
        [Header("Queue")]
        public GameObject QueueLayout;
        public Text SearchBarText;
        public Image MentorImage;
        public TextSwapper MentorTips;
        public Button CancelButton;
        public Text CancelButtonText;
        // Intermission
        [Header("Intermission")]
        public GameObject IntermissionLayout;
        public Text QuestionTitle;
        public Text QuestionTimeLabel;
        public Text QuestionTime;
        public Text QuestionThemeLabel;
        public Text QuestionTheme;
        public Commons.Unity.UI.TimerScript IntermissionTimer;
        // Answers
        [Header("Answers")]
        public GameObject AnswersLayout;
        public Text Question;
        [Header("Answer Buttons")]
        public AnswerButton AnswerButton0;
        public AnswerButton AnswerButton1;
        public AnswerButton AnswerButton2;
        public AnswerButton AnswerButton3;
        [Header("Powerups Titles")]
        public GameObject PowerupsTitleLayout;
        public Text PowerupTitle0;
        public Text PowerupTitle1;
        public Text PowerupTitle2;
        [Header("Powerups Buttons")]
        public PowerupButton PowerupButton0;
        public PowerupButton PowerupButton1;
        public PowerupButton PowerupButton2;

        [UsedImplicitly]
        internal void Awake() {
            AnswersLayout.SetActive(true);
            Services.Current.SceneManager.RegisterBackNavigationHandler(this);
            answerButtons = new AnswerButton[4];
            answerButtons[0] = AnswerButton0;
            answerButtons[1] = AnswerButton1;
            answerButtons[2] = AnswerButton2;
            answerButtons[3] = AnswerButton3;
            powerupButtons = new PowerupButton[3];
            powerupButtons[0] = PowerupButton0;
            powerupButtons[1] = PowerupButton1;
            powerupButtons[2] = PowerupButton2;
        }

        [UsedImplicitly]
        internal void Start() {
            StartGame();
        }

        /// <summary>
        /// Resets the scene to the queue view and wires up the buttons. It runs on scene start and
        /// again after each successful reconnect, which is why the restart counter is cleared here.
        /// It is also why the gameMessageReceived checks below still see the previous match's
        /// value, since StartNewGame clears that flag only afterwards.
        /// </summary>
        private void StartGame() {
            restarts = 0;
            if (tutorial != null) {
                // Only a tutorial that overrides state gets a local protocol manager built from
                // the questions for its step and a real-time clock. Otherwise the tutorial merely
                // observes a normal network game.
                if (tutorial.OverridesState) {
                    game = TutorialGame = new TutorialGameProtocolManager(
                    Services.Current.LocalizationManager.DisplayLanguage,
                    TutorialQuestions.Questions[tutorial.Step],
                    () => Time.realtimeSinceStartup,
                    tutorial.Step == 2
                    );

                    totalRounds = TutorialGame.TotalRounds;
                }

                tutorial.OnSceneEnter(this);
            }

            // Keeps the device screen awake for the whole match.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            queueStartedTime = Time.realtimeSinceStartup;
            QuizBackground.enabled = true;
            HeaderLayout.SetActive(false);
            OpponentHeaderLayout.SetActive(false);
            PlayerShield.gameObject.SetActive(false);
            OpponentShield.gameObject.SetActive(false);
            PlayerDebuff.gameObject.SetActive(false);
            OpponentDebuff.gameObject.SetActive(false);
            QueueLayout.SetActive(true);
            IntermissionLayout.SetActive(false);
            Question.gameObject.SetActive(false);
            MentorImage.gameObject.SetActive(false);
            MentorTips.gameObject.SetActive(false);
            CancelButton.gameObject.SetActive(false);
            CancelButtonText.text = LocalizedString.LEAVE_QUEUE.Get();
            QuestionTimeLabel.text = LocalizedString.TIME.Get();
            QuestionThemeLabel.text = LocalizedString.THEME.Get();
            PlayerAvatar.SetAvatar(this.gameModel.Profile.Avatar);
            PlayerName.text = this.gameModel.Profile.Name;
            Timer.OnTick = OnTimerTick;
            AnswersLayout.SetActive(false);
            canAnswer = false;
            // Starts as answered so the timer tick sounds stay silent until QuizShow opens the
            // first round.
            playerAnswered = true;
            AnswerButton0.ChangeState(AnswerButton.State.Waiting);
            AnswerButton1.ChangeState(AnswerButton.State.Waiting);
            AnswerButton2.ChangeState(AnswerButton.State.Waiting);
            AnswerButton3.ChangeState(AnswerButton.State.Waiting);
            FreezeEffectOverlay.gameObject.SetActive(true);
            BlackoutEffectOverlay.gameObject.SetActive(true);
            RushEffectOverlay.gameObject.SetActive(true);
            OpponentFreezeEffectOverlay.gameObject.SetActive(true);
            OpponentBlackoutEffectOverlay.gameObject.SetActive(true);
            OpponentRushEffectOverlay.gameObject.SetActive(true);
            // A reconnect mid-match (RestartGame, after a GAME) comes back here: the rounds shown
            // so far and the scores tracked (which the next ANSW is compared with) are kept.
            if (!gameMessageReceived) QuizProgressBar.Init(totalRounds);

            foreach (var answerButton in answerButtons) answerButton.OnAnswerClicked = OnAnswerClicked;

            // The map is rebuilt on every call. Each slot first gets a default power-up so that an
            // empty slot still shows something while locked.
            powerupButtonMap = new Dictionary<PowerupId, PowerupButton>();
            powerupButtons[0].SetPowerup(gameModel.Powerups.Get(PowerupId.AssistRemoveOne));
            powerupButtons[1].SetPowerup(gameModel.Powerups.Get(PowerupId.AttackFreeze));
            powerupButtons[2].SetPowerup(gameModel.Powerups.Get(PowerupId.DefenseShield));

            // Slot i shows SelectedPowerups[i] and maps that power-up's id to the button. The ids
            // must be distinct, because Dictionary.Add throws on a repeated key. An empty slot
            // keeps its default power-up and stays Locked.
            for (var i = 0; i < powerupButtons.Length; i++) {
                var powerup = gameModel.SelectedPowerups[i];

                if (powerup != null) {
                    // The shield icon in the header takes its sprite from whatever defence sits in
                    // slot 2.
                    if (i == 2) PlayerShield.sprite = powerup.Data.Sprite;
                    powerupButtonMap.Add(powerup.Data.Id, powerupButtons[i]);
                    powerupButtons[i].OnClickCallback = OnPowerupClicked;
                    powerupButtons[i].SetPowerup(powerup);
                    powerupButtons[i].ChangeState(powerup.Unlocked ? PowerupButton.State.Normal : PowerupButton.State.Locked);
                } else {
                    powerupButtons[i].ChangeState(PowerupButton.State.Locked);
                }
            }

            if (!gameMessageReceived) gameAnalytics = new GameAnalytics();

            // Tutorial steps 0 and 1 hide all power-ups. Step 2 points the hand at the power-up
            // help, because its first round waits for a power-up (see QuizShow and
            // OnPowerupClicked). Setting GameStarted skips the queue animation.
            if (TutorialGame != null) {
                if (tutorial.Step == 0 || tutorial.Step == 1) {
                    PowerupsTitleLayout.SetActive(false);
                    PowerupButton0.gameObject.SetActive(false);
                    PowerupButton1.gameObject.SetActive(false);
                    PowerupButton2.gameObject.SetActive(false);
                } else if (tutorial.Step == 2) {
                    tutorial.Hand.PointAt(tutorial.QuizPowerupHelp);
                    tutorial.Hand.Visible = true;
                }

                singlePlayer = true;
                isBotGame = TutorialGame.IsBotGame;
                QueueAnimator.SetBool("GameStarted", true);
            } else StartGame(this.gameModel.ActiveGame);

            // Cleared once it has been handed to StartGame(ActiveGame).
            this.gameModel.ActiveGame = null;
            // Checks the scene only when the fade-out finishes, since the player may have left the
            // quiz during it. Core music plays only if still in the quiz, and menu music plays
            // otherwise.
            this.soundManager.StopMusic(1, () => {
                if (Services.Current.SceneManager.CurrentScene == Scene.Quiz) {
                    this.soundManager.PlayMusic(new SoundManager.PlayParams(this.gameSounds.CoreMusic, 0, 0, true));
                    return;
                }

                this.soundManager.PlayMainMenuMusic();
            });
        }

        /// <summary>
        /// With no active game, the search bar shows a fixed notice and the cancel button is
        /// revealed as the way out.
        /// </summary>
        public void StartGame(ActiveGame activeGame) {
            if (activeGame != null) StartNewGame(activeGame);
            else {
                this.SearchBarText.text = "NO GAME IN PROGRESS";
                this.CancelButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Reconnects after a protocol error in mid-match. It ends the failed protocol and asks the
        /// server for the active game. If one exists, StartGame rebuilds the scene. If the lookup
        /// answered but found no game, it retries every second while restarts stays below 10, and
        /// otherwise goes home. For example, the tenth consecutive empty answer sends the player
        /// home, while a null Response goes home at once.
        /// </summary>
        void RestartGame() {
            if (this.game != null) this.game.EndProtocol();

            this.game = new GameProtocolManager();
            ++this.restarts;
            Services.Current.GameManager.Parallel.GetActiveGame(callbackData => {
                if (callbackData.Data != null) StartGame();
                else if (callbackData.Response != null && this.restarts < 10) Services.Current.UnityServices.CallWithDelay(1, () => {
                    RestartGame();
                });
                else NavigateToHomeScene();
            });
        }

        /// <summary>
        /// Prepares the queue or header for the given game and starts the network protocol against
        /// its endpoint, game id and player id.
        /// </summary>
        private void StartNewGame(ActiveGame activeGame) {
            singlePlayer = activeGame.SinglePlayer;

            // A single-player game keeps only the assist button and relabels the middle title as
            // the assist heading; it skips the queue animation.
            if (singlePlayer) {
                PowerupButton1.gameObject.SetActive(false);
                PowerupButton2.gameObject.SetActive(false);
                PowerupTitle0.gameObject.SetActive(false);
                PowerupTitle1.text = LocalizedString.ASSIST.Get();
                PowerupTitle2.gameObject.SetActive(false);
                QueueAnimator.SetBool("GameStarted", true);
            }
            else {
                // The first multiplayer call plays the queue animation and shows Cancel. A later
                // call, after a reconnect, goes straight to the match header.
                if (!queueShown) {
                    queueShown = true;
                    QueueAnimator.SetBool("InQueue", true);
                    CancelButton.gameObject.SetActive(true);
                }
                else {
                    HeaderLayout.SetActive(true);
                    QueueLayout.SetActive(false);
                }
            }

            // Cleared before the protocol starts, so the reconnected match is treated as queued
            // until its own GAME message arrives.
            gameMessageReceived = false;
            this.game.StartProtocol(activeGame.EndpointUri.Host, activeGame.EndpointUri.Port, activeGame.GameId, activeGame.PlayerId);
            SearchBarText.text = LocalizedString.SEARCHING_FOR_A_MATCH.Get();
            MentorImage.sprite = this.gameModel.MentorsData.Get(this.gameModel.MentorsCollection.CurrentMentor).Sprite;
            MentorImage.gameObject.SetActive(true);
            MentorTips.Texts = new[]
            {
                LocalizedString.MENTOR_TIP_1.Get(),
                LocalizedString.MENTOR_TIP_2.Get(),
                LocalizedString.MENTOR_TIP_3.Get(),
                LocalizedString.MENTOR_TIP_4.Get(),
                LocalizedString.MENTOR_TIP_5.Get(),
                LocalizedString.MENTOR_TIP_6.Get(),
                LocalizedString.MENTOR_TIP_7.Get(),
                LocalizedString.MENTOR_TIP_8.Get(),
                LocalizedString.MENTOR_TIP_9.Get(),
                LocalizedString.MENTOR_TIP_10.Get(),
                LocalizedString.MENTOR_TIP_11.Get(),
                LocalizedString.MENTOR_TIP_12.Get(),
                LocalizedString.MENTOR_TIP_13.Get(),
                LocalizedString.MENTOR_TIP_14.Get(),
                LocalizedString.MENTOR_TIP_15.Get(),
                LocalizedString.MENTOR_TIP_16.Get(),
                LocalizedString.MENTOR_TIP_17.Get(),
                LocalizedString.MENTOR_TIP_18.Get(),
                LocalizedString.MENTOR_TIP_19.Get(),
                LocalizedString.MENTOR_TIP_20.Get(),
                LocalizedString.MENTOR_TIP_21.Get(),
                LocalizedString.MENTOR_TIP_22.Get(),
                LocalizedString.MENTOR_TIP_23.Get(),
                LocalizedString.MENTOR_TIP_24.Get(),
                LocalizedString.MENTOR_TIP_25.Get(),
                LocalizedString.MENTOR_TIP_26.Get(),
                LocalizedString.MENTOR_TIP_27.Get(),
                LocalizedString.MENTOR_TIP_28.Get(),
                LocalizedString.MENTOR_TIP_29.Get(),
                LocalizedString.MENTOR_TIP_30.Get(),
                LocalizedString.MENTOR_TIP_31.Get(),
                LocalizedString.MENTOR_TIP_32.Get(),
                LocalizedString.MENTOR_TIP_33.Get(),
                LocalizedString.MENTOR_TIP_34.Get(),
                LocalizedString.MENTOR_TIP_35.Get(),
                LocalizedString.MENTOR_TIP_36.Get(),
                LocalizedString.MENTOR_TIP_37.Get()
            };
            MentorTips.SwapDelaySeconds = 10;
            // Picks a random starting tip from 0 to 36, rotating every 10 seconds.
            MentorTips.CurrentIndex = new System.Random().Next(MentorTips.Texts.Length);
            MentorTips.gameObject.SetActive(true);
            // Started by name, and each call starts another instance.
            StartCoroutine("CheckForError");
        }

        /// <summary>
        /// Ten real-time seconds after the protocol starts, hides the mentor panel if the protocol
        /// has failed. Navigation is left to Update's error handling.
        /// </summary>
        IEnumerator CheckForError() {
            yield return new WaitForSecondsRealtime(10);

            if (game.Error) {
                MentorImage.gameObject.SetActive(false);
                MentorTips.gameObject.SetActive(false);
            }
        }

        [UsedImplicitly]
        void OnApplicationPause(bool pauseStatus) {
            if (pauseStatus) CancelQueueDueToApplicationPause();
        }

        [UsedImplicitly]
        void OnApplicationQuit() {
            CancelQueueDueToApplicationQuit();
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this is true for a non-tutorial single-player game
        /// at any time, or for any game before its GAME message. For example, a tutorial after GAME
        /// returns false.
        /// </summary>
        public bool CanGoBack() {
            return singlePlayer && this.TutorialGame == null || !gameMessageReceived;
        }

        /// <summary>
        /// Returns the inverse of CanGoBack.
        /// </summary>
        public bool GoBack() {
            return !CanGoBack();
        }

        [UsedImplicitly]
        internal void OnDestroy() {
            this.game.EndProtocol();
            Services.Current.SceneManager.UnregisterBackNavigationHandler(this);
        }

        [UsedImplicitly]
        internal void Update() {
            if (this.game.Error) {
                // Protocol error
                if (!gameMessageReceived) CancelQueueDueToError(this.game.Exception);
                else RestartGame();
                return;
            }

            // Process inbound messages
            if (this.game.MessagesAvailable > 0) ProcessInboundMessageQueue();

            // The local state machine is not driven until the protocol reports it is ready.
            if (!this.game.Ready) return;

            UpdateLocalState();
        }

        [UsedImplicitly]
        public void OnCancelPressed() {
            if (gameMessageReceived) {
                return;
            }

            this.game.EndProtocol();
            this.analyticsManager.LogEvent("Quiz", "LeftQueue", "QueueTime", (long) Math.Ceiling(Time.realtimeSinceStartup - queueStartedTime));
            this.soundManager.PlaySFX(this.gameSounds.LeaveQueueButton);
            this.soundManager.StopMusic();

            // A queue entered from competitions returns there and clears the flag, so the next
            // quiz goes home by default.
            if (SceneManager.ScenesFlag.Equals("CompetitionQuiz")) {
                SceneManager.ScenesFlag = string.Empty;
                NavigateToCompetitionsScene();
                return;
            }

            NavigateToHomeScene();
        }

        /// <summary>
        /// Same exit as a cancel, without sounds, logged under its own event name.
        /// </summary>
        private void CancelQueueDueToApplicationPause() {
            if (gameMessageReceived) return;
            this.game.EndProtocol();
            this.analyticsManager.LogEvent("Quiz", "LeftQueueAppPause", "QueueTime", (long) Math.Ceiling(Time.realtimeSinceStartup - queueStartedTime));
            NavigateToHomeScene();
        }

        private void CancelQueueDueToApplicationQuit() {
            if (gameMessageReceived) return;
            this.game.EndProtocol();
            this.analyticsManager.LogEvent("Quiz", "LeftQueueAppQuit", "QueueTime", (long) Math.Ceiling(Time.realtimeSinceStartup - queueStartedTime));
        }

        /// <summary>
        /// Leaves the queue on a protocol error. An empty or null message is logged as "None". The
        /// exception is reported through analytics and posted to the game manager before going
        /// home.
        /// </summary>
        private void CancelQueueDueToError(Exception exception) {
            if (gameMessageReceived) return;
            this.game.EndProtocol();
            var message = exception.Message;

            if (string.IsNullOrEmpty(message)) message = "None";

            var label = message.Length <= 13 ? message : message.Substring(0, 13);
            this.analyticsManager.LogEvent("Quiz", "LeftQueueError", "QueueTime", (long) Math.Ceiling(Time.realtimeSinceStartup - queueStartedTime));
            this.analyticsManager.LogEvent("Quiz", "LeftQueueError", message.ShortenLabel("E_"), 1);
            this.analyticsManager.LogCapturingException("QueueError", exception);
            this.analyticsManager.LogFatalError("QueueError", exception);
            Services.Current.GameManager.PostLogMessage(exception.Message);
            NavigateToHomeScene();
        }

        /// <summary>
        /// Advances the round state against real time; it runs each frame once the protocol is
        /// ready.
        /// </summary>
        private void UpdateLocalState() {
            switch (state) {
                case State.PrepReceived:
                    // The first intermission appears as soon as the queue animation has ended. Any
                    // intermission, the first included, appears once fewer than 3 seconds remain.
                    // The timer is re-armed from the PREP only when the layout is not already
                    // showing.
                    if (QueueAnimationEnded && firstIntermission
                        || Time.realtimeSinceStartup > IntermissionTimer.RealtimeWhenZero - INTERMISSION_COUNTDOWN_MAX_SECONDS) {
                        if (!IntermissionLayout.activeInHierarchy) IntermissionTimer.SetTimer(this.prep.Time);

                        ShowIntermission();
                        state = State.QuizIncoming;
                    }

                    break;
                case State.PrepIncoming:
                    // If no PREP follows the end of a round within 6 seconds, the game ends
                    // locally even without OVER.
                    if (Time.realtimeSinceStartup > this.prepIncomingStartTime + 6) EndGame();

                    break;
                // Waits for the QUIZ message, which moves the state to QuizReceived.
                case State.QuizIncoming: break;
                case State.QuizReceived:
                    var now = Time.realtimeSinceStartup;
                    var end = IntermissionTimer.RealtimeWhenZero;

                    // When PREP and QUIZ arrive in the same frame, PrepReceived never ran, so the
                    // intermission is shown here once under 3 seconds remain.
                    if (!IntermissionLayout.activeInHierarchy && Time.realtimeSinceStartup > IntermissionTimer.RealtimeWhenZero - INTERMISSION_COUNTDOWN_MAX_SECONDS) {
                        IntermissionTimer.SetTimer(this.prep.Time);
                        ShowIntermission();
                    }

                    // Once the intermission timer has run out, it switches to QuizShow and
                    // re-enters, so the answers open in the same frame rather than the next.
                    if (now > end) {
                        state = State.QuizShow;
                        UpdateLocalState();
                    }

                    break;
                case State.QuizShow:
                    // Opens the round only after the intermission timer reaches zero. In a
                    // tutorial the round is started locally, except in step 2 round 0, which waits
                    // for a power-up click.
                    if (Time.realtimeSinceStartup > IntermissionTimer.RealtimeWhenZero) {
                        QueueAnimator.SetBool("GameStarted", true);

                        if (TutorialGame != null) {
                            state = State.QuizTutorialInProgress;

                            if (tutorial.Step != 2 || this.round != 0) TutorialGame.StartRound();
                        } else {
                            state = State.QuizInProgress;
                        }

                        // Restores the normal tick parity for the new round, undoing any rush from
                        // the previous one.
                        mainTickModulo = 0;
                        // The round ends roundDuration seconds after the intermission's end time
                        // from the PREP. For example, with 10 seconds it ends 10 s after
                        // prep.Time.
                        Timer.SetTimer(this.prep.Time.AddSeconds(this.roundDuration));
                        this.endOfQuizTime = Timer.RealtimeWhenZero;
                        
                        // In tutorial step 2 round 0 the timer stays paused and hidden;
                        // OnPowerupClicked starts it once the player uses a power-up.
                        if(tutorial != null && tutorial.Step == 2 && this.round == 0) {
                            Timer.Pause();
                            Timer.gameObject.SetActive(false);
                        } else {
                            Timer.Resume();
                        }

                        canAnswer = true;
                        playerAnswered = false;
                        opponentAnswered = false;
                        // Assumes the quiz carries exactly four answers, one per button.
                        Question.text = this.quiz.Question;
                        AnswerButton0.ChangeAnswerText(this.quiz.Answers[0]);
                        AnswerButton1.ChangeAnswerText(this.quiz.Answers[1]);
                        AnswerButton2.ChangeAnswerText(this.quiz.Answers[2]);
                        AnswerButton3.ChangeAnswerText(this.quiz.Answers[3]);
                        AnswerButton0.ChangeState(AnswerButton.State.Normal);
                        AnswerButton1.ChangeState(AnswerButton.State.Normal);
                        AnswerButton2.ChangeState(AnswerButton.State.Normal);
                        AnswerButton3.ChangeState(AnswerButton.State.Normal);
                        PowerupButton0.ChangeState(PowerupButton.State.Normal);
                        PowerupButton1.ChangeState(PowerupButton.State.Normal);
                        PowerupButton2.ChangeState(PowerupButton.State.Normal);
                        ShowAnswers();
                    }

                    break;
                case State.QuizInProgress:
                case State.QuizTutorialInProgress:
                case State.PlayerRoundEnded:
                    var time = Time.realtimeSinceStartup;

                    // Timer expiry and freeze or blackout expiry are checked only in
                    // QuizInProgress. OnPlayerRoundEnded then moves to PlayerRoundEnded, so the
                    // expiry is not acted on again each frame. Tutorial rounds end only through
                    // messages.
                    if (state == State.QuizInProgress) {
                        if (time > Timer.RealtimeWhenZero) OnPlayerRoundEnded();
                        if (freezeEndTime > 0 && time > freezeEndTime) EndFreeze();
                        if (blackoutEndTime > 0 && time > blackoutEndTime) EndBlackout();
                    }

                    // The opponent's freeze or blackout visuals last 3 seconds after a successful
                    // attack. If a timewarp is also on the opponent, their debuff icon and overlay
                    // revert to rush instead of being hidden.
                    if (attackPowerupButtonEndTime > 0 && time > attackPowerupButtonEndTime) {
                        attackPowerupButtonEndTime = 0;
                        PowerupButton1.ChangeState(PowerupButton.State.Waiting);

                        if (rushActiveOnOpponent) {
                            OpponentDebuff.sprite = this.gameModel.Powerups.Get(PowerupId.AttackTimewarp).Data.Sprite;
                            OpponentDebuff.color = RushIconColor;
                            OpponentFreezeEffectOverlay.StopFreeze();
                            OpponentBlackoutEffectOverlay.StopBlackout();
                            OpponentRushEffectOverlay.StartRush();
                        }
                        else {
                            OpponentDebuff.gameObject.SetActive(false);
                            OpponentFreezeEffectOverlay.StopFreeze();
                            OpponentBlackoutEffectOverlay.StopBlackout();
                            OpponentRushEffectOverlay.StopRush();
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Drains every queued message in one frame, in arrival order, so a state set by one
        /// message can be overridden by a later one in the same batch.
        /// </summary>
        private void ProcessInboundMessageQueue() {
            Debug.Log("==> Processing...");

            while (this.game.MessagesAvailable > 0) {
                var message = this.game.Receive();
                Debug.Log("==> Processed: " + message);

                switch (message.Type) {
                    // A match has been found: the queue is left, scores are shown, and from now on
                    // errors reconnect instead of cancelling. The opponent header appears for
                    // multiplayer and bot games, while a solo game hides the opponent avatar.
                    case InboundMessageType.GAME:
                        gameMessageReceived = true;
                        var gameMessage = (GameMessage) message;
                        QueueAnimator.SetBool("InQueue", false);
                        CancelButton.gameObject.SetActive(false);
                        PlayerScore.text = gameMessage.PlayerScore.ToString();

                        if (!singlePlayer || isBotGame) {
                            OpponentHeaderLayout.SetActive(true);
                            OpponentAvatar.SetAvatar(gameMessage.OpponentAvatarUrl);
                            OpponentName.text = gameMessage.OpponentName;
                            OpponentScore.text = gameMessage.OpponentScore.ToString();
                        } else {
                            OpponentAvatar.gameObject.SetActive(false);
                        }

                        if (singlePlayer) analyticsManager.LogEvent("Quiz", "StartSingle");
                        else analyticsManager.LogEvent("Quiz", "Start", "QueueTime", (long) Math.Ceiling(Time.realtimeSinceStartup - queueStartedTime));

                        if (tutorial == null) soundManager.PlaySFX(this.gameSounds.MatchFound);

                        // Lowers the music under the match (the 0.15 and 3.5 arguments go to
                        // FadeMusicToValue unchanged).
                        soundManager.FadeMusicToValue(0.15f, 3.5f);
                        break;
                    case InboundMessageType.OVER:
                        // Stops answering at once but delays the results by 3 seconds. The End
                        // state set inside the coroutine blocks the 6-second PrepIncoming path
                        // from also ending the game.
                        canAnswer = false;
                        StartCoroutine(EndGameWithDelay(3));
                        break;
                    case InboundMessageType.PREP:
                        prep = (PrepMessage) message;

                        if (firstPrep) {
                            firstPrep = false;
                            PowerupButton0.SetAmount(prep.Assists);
                            PowerupButton1.SetAmount(prep.Attacks);
                            PowerupButton2.SetAmount(prep.Defences);
                        }

                        assistPowerupUsed = null;
                        // Arms the intermission countdown and fills in the titles. The round is
                        // zero-based, so round 0 of 7 reads as question 1 of 7.
                        IntermissionTimer.SetTimer(prep.Time);
                        round = prep.Round;
                        roundDuration = prep.Seconds;
                        QuestionTitle.text = string.Format(LocalizedString.QUESTION_X0_OF_X1.Get(), round + 1, this.totalRounds);
                        QuestionTime.text = roundDuration + " " + LocalizedString.SECONDS.Get();

                        // Theme codes 1 to 6 map to localized theme names; any other code falls
                        // back to a fixed literal.
                        var theme = prep.Theme == 1
                            ? LocalizedString.PLAYERS.Get()
                            : prep.Theme == 2
                                ? LocalizedString.COACHES.Get()
                                : prep.Theme == 3
                                    ? LocalizedString.TROPHIES.Get()
                                    : prep.Theme == 4
                                        ? LocalizedString.MATCHES.Get()
                                        : prep.Theme == 5
                                            ? LocalizedString.CLUB.Get()
                                            : prep.Theme == 6
                                                ? LocalizedString.FANS.Get()
                                                : "NORDAZA FC";

                        QuestionTheme.text = theme;
                        state = State.PrepReceived;
                        Debug.Log("==> State: " + state);
                        break;
                    case InboundMessageType.QUIZ:
                        var quizMessage = (QuizMessage) message;

                        // A QUIZ for a round other than the current PREP's is dropped.
                        if (round != quizMessage.Round) break;

                        quiz = quizMessage;
                        state = State.QuizReceived;

                        // A tutorial skips QuizReceived's intermission handling, so the GUI reset
                        // that ShowIntermission would do is done here. QuizShow still waits for
                        // the intermission timer.
                        if (TutorialGame != null) {
                            state = State.QuizShow;
                            ResetGUIState();
                        }

                        break;
                    case InboundMessageType.ANSW:
                        var answMessage = (Game.Protocol.Inbound.AnswMessage) message;

                        // Only opponent answers are acted on. The new score is compared with the
                        // last one stored. For example, going from 300 to 450 turns the hex to the
                        // correct colour and animates the text over one second. An unchanged score
                        // turns it to the wrong colour, and a lower one just updates the text.
                        if (round != answMessage.Round) break;

                        if (answMessage.IsOpponent) {
                            if (answMessage.Score > gameAnalytics.OpponentScore) {
                                OpponentScoreHex.color = CorrectAnswerColor;
                                OpponentScore.DOText(answMessage.Score.ToString(), 1);
                            }
                            else if (answMessage.Score == gameAnalytics.OpponentScore) {
                                OpponentScoreHex.color = WrongAnswerColor;
                                OpponentScore.text = answMessage.Score.ToString();
                            }
                            else {
                                OpponentScore.text = answMessage.Score.ToString();
                            }

                            gameAnalytics.OpponentScore = answMessage.Score;
                            // The opponent has answered, so our attack's cooldown and their debuff
                            // display end early.
                            attackPowerupButtonEndTime = 0;
                            PowerupButton1.ChangeState(PowerupButton.State.Waiting);
                            rushActiveOnOpponent = false;
                            OpponentDebuff.gameObject.SetActive(false);
                        }

                        break;
                    case InboundMessageType.TRUE:
                        var trueMessage = (TrueMessage) message;

                        if (round != trueMessage.Round) break;

                        // Reports the player's own result for the round; MyAnswer -1 means no
                        // answer was given.
                        gameAnalytics.Score = trueMessage.Score;
                        var questionId = this.quiz.QuestionId;
                        var roundLabel = "Round_" + (round + 1);
                        playerAnswered = trueMessage.MyAnswer != -1;

                        var properties = new Dictionary<string, long> {{roundLabel, 1}};

                        if (assistPowerupUsed != null) properties.Add("Assist_" + assistPowerupUsed, 1);

                        if (playerAnswered) {
                            // Time left is measured against the recorded round end and clamped at
                            // 0. For example, with the end at 105.3 s and now at 102.1 s, it gives
                            // 3200 ms.
                            var timeLeftMs = (long) Math.Ceiling(1000 * (endOfQuizTime - Time.realtimeSinceStartup));
                            if (timeLeftMs < 0) timeLeftMs = 0;
                            properties.Add("TimeLeftMs", timeLeftMs);

                            // A solo non-bot game pauses the timer instead of marking the choice,
                            // because no opponent mark will follow.
                            if (singlePlayer && !isBotGame) Timer.Pause();
                            else answerButtons[trueMessage.MyAnswer].ShowPlayerMark();
                            
                            if (trueMessage.MyAnswer != trueMessage.CorrectAnswer) {
                                answerButtons[trueMessage.MyAnswer].ChangeState(AnswerButton.State.Wrong);
                                PlayerScoreHex.color = WrongAnswerColor;
                                PlayerScore.text = trueMessage.Score.ToString();
                                gameAnalytics.WrongAnswers++;
                                QuizProgressBar.ChangeState(round, QuizProgressBar.State.Wrong);
                                soundManager.PlaySFX(this.gameSounds.WrongAnswer);
                                this.analyticsManager.LogEvent("Question", "Wrong", roundLabel, 1);
                                this.analyticsManager.LogEvent("Question_" + questionId, "Wrong", properties);
                            }
                            else {
                                PlayerScoreHex.color = CorrectAnswerColor;
                                PlayerScore.DOText(trueMessage.Score.ToString(), 1);
                                QuizProgressBar.ChangeState(round, QuizProgressBar.State.Correct);
                                soundManager.PlaySFX(this.gameSounds.CorrectAnswer);
                                gameAnalytics.CorrectAnswers++;
                                this.analyticsManager.LogEvent("Question", "Correct", roundLabel, 1);
                                this.analyticsManager.LogEvent("Question_" + questionId, "Correct", properties);
                            }
                        }
                        else {
                            PlayerScore.text = trueMessage.Score.ToString();
                            QuizProgressBar.ChangeState(round, QuizProgressBar.State.Wrong);
                            soundManager.PlaySFX(this.gameSounds.NoAnswer);
                            gameAnalytics.NoAnswer++;
                            this.analyticsManager.LogEvent("Question", "Timeout", roundLabel, 1);
                            this.analyticsManager.LogEvent("Question_" + questionId, "Timeout", properties);
                        }

                        // The correct answer is always revealed, whether the player was right,
                        // wrong or silent.
                        answerButtons[trueMessage.CorrectAnswer].ChangeState(AnswerButton.State.Correct);
                        OnPlayerRoundEnded();
                        break;
                    case InboundMessageType.THEY:
                        var theyMessage = (TheyMessage) message;

                        // Reports the opponent's answer and ends the round for both players. The
                        // timer pauses only if both answered, and all power-ups are disabled.
                        if (round != theyMessage.Round) break;

                        opponentAnswered = theyMessage.OpponentAnswer != -1;

                        if(playerAnswered && opponentAnswered) {
                            Timer.Pause();
                        }
                        if(opponentAnswered) answerButtons[theyMessage.OpponentAnswer].ShowOpponentMark();

                        foreach (var powerupButton in powerupButtons) powerupButton.ChangeState(PowerupButton.State.Disabled);

                        OnRoundEnded();
                        break;
                    case InboundMessageType.PUxx:
                        var powerupMessage = (IPowerupMessage) message;
                        // Confirmation of a power-up use in the current round.
                        if (round != powerupMessage.Round) break;
                        OnPowerupActivated(powerupMessage);
                        break;
                    case InboundMessageType.ATxx:
                        var attackMessage = (IAttackMessage) message;

                        // Attacks arriving after the player's answer window closed, or for another
                        // round, are ignored.
                        if (!canAnswer || round != attackMessage.Round) break;

                        // Any outcome but None (the defence failed) uses up the shield. The attack still
                        // takes effect on None and on Duplicate.
                        if (attackMessage.Outcome != DefenseType.None) {
                            PlayerShield.gameObject.SetActive(false);
                            PowerupButton2.ChangeState(PowerupButton.State.Waiting);
                        }

                        // Each attack type is cast to its own message class, so the PowerupId must
                        // match the concrete message type.
                        var hasEffect = attackMessage.Outcome == DefenseType.None || attackMessage.Outcome == DefenseType.Duplicate;

                        if (hasEffect) {
                            switch (attackMessage.PowerupId) {
                                case PowerupId.AttackFreeze:
                                    OnFreezeAttack((FreezeAttackMessage) message);
                                    break;
                                case PowerupId.AttackBlackout:
                                    OnBlackoutAttack((BlackoutAttackMessage) message);
                                    break;
                                case PowerupId.AttackTimewarp:
                                    OnTimewarpAttack((TimewarpAttackMessage) message);
                                    break;
                            }
                        }

                        break;
                    case InboundMessageType.UNKN:
                    default: break;
                }
            }
        }

        /// <summary>
        /// Closes the answer window for the player, ends the player's own effects and disables
        /// every answer. A solo non-bot game ends the round immediately. Otherwise QuizInProgress
        /// moves to PlayerRoundEnded and waits for THEY; a tutorial state is left as it is.
        /// </summary>
        private void OnPlayerRoundEnded() {
            canAnswer = false;
            PowerupButton0.ChangeState(PowerupButton.State.Waiting);
            EndEffects();

            foreach (var answerButton in answerButtons) answerButton.ChangeState(AnswerButton.State.Disabled);

            if (singlePlayer && !isBotGame) OnRoundEnded();
            else if (state == State.QuizInProgress) state = State.PlayerRoundEnded;
        }

        private void OnRoundEnded() {
            // Guards against a second call restarting the 6-second PREP wait.
            if (state == State.PrepIncoming) return;
            canAnswer = false;
            PowerupButton0.ChangeState(PowerupButton.State.Waiting);
            PowerupButton1.ChangeState(PowerupButton.State.Waiting);
            PowerupButton2.ChangeState(PowerupButton.State.Waiting);
            attackPowerupButtonEndTime = 0;
            rushActiveOnPlayer = false;
            rushActiveOnOpponent = false;
            OpponentDebuff.gameObject.SetActive(false);
            OpponentFreezeEffectOverlay.StopFreeze();
            OpponentBlackoutEffectOverlay.StopBlackout();
            OpponentRushEffectOverlay.StopRush();
            prepIncomingStartTime = Time.realtimeSinceStartup;
            state = State.PrepIncoming;
        }

        private void OnPowerupActivated(IPowerupMessage message) {
            // Only the player's own selected power-ups consume a button charge and are counted.
            // The visual effect below is applied for any confirmed id.
            if (powerupButtonMap.ContainsKey(message.PowerupId)) {
                var powerupButton = powerupButtonMap[message.PowerupId];
                powerupButton.UsePowerup();
                gameAnalytics.PowerupsUsed++;
                // Uses the English name so that analytics labels don't depend on the display
                // language.
                var powerupLabel = EnglishLocalization.Strings[powerupButton.Powerup.Data.NameLocalizationString];

                switch (powerupButton.Powerup.Data.Id) {
                    case PowerupId.AssistRemoveOne:
                    case PowerupId.AssistRemoveTwo:
                    case PowerupId.AssistSecondChance:
                        assistPowerupUsed = powerupLabel;
                        break;
                }

                this.analyticsManager.LogEvent("Powerup_" + powerupLabel, "PowerupUsed", new Dictionary<string, long> {
                    {"Round_" + (round + 1), 1},
                    {"TimeLeftMs", (long) Math.Ceiling(1000 * (endOfQuizTime - Time.realtimeSinceStartup))}
                });
            }

            switch (message.PowerupId) {
                case PowerupId.AssistRemoveOne:
                    var singleHintMessage = (SingleHintMessage) message;
                    answerButtons[singleHintMessage.Wrong].ChangeToHintWrongState();
                    // OnEndFreeze is reused here to fade the removed answer with the freeze fade
                    // settings.
                    answerButtons[singleHintMessage.Wrong].OnEndFreeze(FreezeFadeDuration, FreezeFadeEase);
                    soundManager.PlaySFX(this.gameSounds.AssistRemoveOne);
                    break;
                case PowerupId.AssistRemoveTwo:
                    var doubleHintMessage = (DoubleHintMessage) message;
                    answerButtons[doubleHintMessage.Wrong1].ChangeToHintWrongState();
                    answerButtons[doubleHintMessage.Wrong1].OnEndFreeze(FreezeFadeDuration, FreezeFadeEase);
                    answerButtons[doubleHintMessage.Wrong2].ChangeToHintWrongState();
                    answerButtons[doubleHintMessage.Wrong2].OnEndFreeze(FreezeFadeDuration, FreezeFadeEase);
                    soundManager.PlaySFX(this.gameSounds.AssistRemoveTwo);
                    break;
                case PowerupId.AssistSecondChance:
                    var secondChanceMessage = (SecondChanceMessage) message;

                    // A Wrong index of -1 means no answer is marked; only the power-up's sound
                    // plays.
                    if (secondChanceMessage.Wrong != -1) {
                        answerButtons[secondChanceMessage.Wrong].ChangeToHintWrongState();
                        answerButtons[secondChanceMessage.Wrong].OnEndFreeze(FreezeFadeDuration, FreezeFadeEase);
                    }
                    else {
                        soundManager.PlaySFX(this.gameSounds.AssistSecondChance);
                    }

                    break;
                case PowerupId.AttackFreeze:
                    var freezeMessage = (FreezeMessage) message;

                    // On success the opponent's overlay starts. The attack sound plays only when
                    // the opponent had no defence (Outcome None).
                    if (freezeMessage.Success) {
                        OpponentFreezeEffectOverlay.StartFreeze();
                        if(freezeMessage.Outcome == DefenseType.None) soundManager.PlaySFX(this.gameSounds.AttackFreeze, 0f, 0.3f);
                    }

                    // Freeze and blackout keep the attack button and opponent icon up for 3
                    // seconds. Timewarp passes -1, so no cooldown is set and its display lasts
                    // until the opponent's ANSW or the round's end.
                    UpdateAttackPowerupButton(PowerupId.AttackFreeze, freezeMessage, 3);
                    break;
                case PowerupId.AttackBlackout:
                    var blackoutMessage = (BlackoutMessage) message;

                    if (blackoutMessage.Success) {
                        OpponentBlackoutEffectOverlay.StartBlackout();
                        if(blackoutMessage.Outcome == DefenseType.None) soundManager.PlaySFX(this.gameSounds.AttackBlackout, 0f, 0.3f);
                    }

                    UpdateAttackPowerupButton(PowerupId.AttackBlackout, blackoutMessage, 3);
                    break;
                case PowerupId.AttackTimewarp:
                    var timewarpMessage = (TimewarpMessage) message;

                    if (timewarpMessage.Success) {
                        rushActiveOnOpponent = true;
                        OpponentRushEffectOverlay.StartRush();
                    }
                    
                    UpdateAttackPowerupButton(PowerupId.AttackTimewarp, timewarpMessage, -1);
                    break;
                // Each defence shows the shield icon and differs only in its sound.
                case PowerupId.DefenseShield:
                    PlayerShield.gameObject.SetActive(true);
                    soundManager.PlaySFX(this.gameSounds.DefenseProtect);
                    break;
                case PowerupId.DefenseDuplicate:
                    PlayerShield.gameObject.SetActive(true);
                    soundManager.PlaySFX(this.gameSounds.DefenseDuplicate);
                    break;
                case PowerupId.DefenseReflect:
                    PlayerShield.gameObject.SetActive(true);
                    soundManager.PlaySFX(this.gameSounds.DefenseMirror);
                    break;
            }
        }

        /// <summary>
        /// Always updates slot 1, the attack slot. A failed attack shows UseBlocked and sets no
        /// icon or cooldown. A success marks the button Used and shows the opponent debuff tinted
        /// per attack.
        /// </summary>
        private void UpdateAttackPowerupButton(PowerupId powerupId, IAttackConfirmationMessage attack, float duration) {
            if (!attack.Success) {
                PowerupButton1.ChangeState(PowerupButton.State.UseBlocked);
                return;
            }

            var powerup = this.gameModel.Powerups.Get(powerupId);
            PowerupButton1.ChangeState(PowerupButton.State.Used);
            OpponentDebuff.sprite = powerup.Data.Sprite;
            OpponentDebuff.gameObject.SetActive(true);

            switch (powerup.Data.Id) {
                case PowerupId.AttackFreeze:
                    OpponentDebuff.color = FreezeIconColor;
                    break;
                case PowerupId.AttackBlackout:
                    OpponentDebuff.color = BlackoutIconColor;
                    break;
                case PowerupId.AttackTimewarp:
                    OpponentDebuff.color = RushIconColor;
                    break;
            }

            // For example, a duration of 3 at t=50 s makes the cooldown expire in UpdateLocalState
            // after t=53 s.
            if (duration > 0) attackPowerupButtonEndTime = Time.realtimeSinceStartup + duration;
        }

        private void OnFreezeAttack(FreezeAttackMessage message) {
            // The end time is always recorded. While a blackout is active the freeze visuals are
            // held back, and EndBlackout shows them for whatever freeze time remains.
            freezeEndTime = Time.realtimeSinceStartup + message.Time;

            if (blackoutEndTime <= 0) {
                PlayerDebuff.sprite = this.gameModel.Powerups.Get(PowerupId.AttackFreeze).Data.Sprite;
                PlayerDebuff.color = FreezeIconColor;
                PlayerDebuff.gameObject.SetActive(true);
                Timer.ShowOverlayUntil(freezeEndTime, FreezeColor);
                FreezeEffectOverlay.StartFreeze();
                soundManager.PlaySFX(this.gameSounds.AttackFreeze);

                // Staggers the freeze across the answers at 0, 0.2, 0.4 and 0.6 seconds.
                for (var i = 0; i < answerButtons.Length; i++) answerButtons[i].OnFreeze(0.2f * i, FreezeFadeDuration, FreezeFadeEase);
            }
        }

        private void OnBlackoutAttack(BlackoutAttackMessage message) {
            PlayerDebuff.sprite = this.gameModel.Powerups.Get(PowerupId.AttackBlackout).Data.Sprite;
            PlayerDebuff.color = BlackoutIconColor;
            PlayerDebuff.gameObject.SetActive(true);
            blackoutEndTime = Time.realtimeSinceStartup + message.Time;
            Timer.ShowOverlayUntil(blackoutEndTime, BlackoutColor);
            // The rush overlay gives way to the blackout; EndBlackout restarts it if a rush is
            // still running.
            RushEffectOverlay.StopRush();
            BlackoutEffectOverlay.StartBlackout();

            soundManager.PlaySFX(this.gameSounds.AttackBlackout);

            Question.gameObject.SetActive(false);

            foreach (var answerButton in answerButtons) answerButton.OnBlackout();
        }

        private void OnTimewarpAttack(TimewarpAttackMessage message) {
            // Applies only while the round is live in a non-tutorial game.
            if (state == State.QuizInProgress) {
                PlayerDebuff.sprite = this.gameModel.Powerups.Get(PowerupId.AttackTimewarp).Data.Sprite;
                PlayerDebuff.color = RushIconColor;
                PlayerDebuff.gameObject.SetActive(true);
                // Cuts the remaining time to 65%. For example, 10 s left becomes 6.5 s from now.
                var newEndTime = DateTime.UtcNow.AddSeconds((Timer.RealtimeWhenZero - Time.realtimeSinceStartup) * 0.65);
                Debug.Log("Rush RoundEndTime: " + message.RoundEndTime + "/" + newEndTime + ", diff: " + (message.RoundEndTime - newEndTime));
                Timer.RescaleTimer(newEndTime);
                Timer.SetTemporaryBarColor(TimewarpColor);

                // The rescale redraws the timer, so any active freeze or blackout overlay is put
                // back on top.
                if (freezeEndTime > 0) Timer.ShowOverlayUntil(freezeEndTime, FreezeColor);
                if (blackoutEndTime > 0) Timer.ShowOverlayUntil(blackoutEndTime, BlackoutColor);

                // Makes the next tick re-pick the parity, so the rush sounds start on the left
                // channel.
                mainTickModulo = -1;
                rushEndTime = Timer.RealtimeWhenZero;
                rushActiveOnPlayer = true;
                RushEffectOverlay.StartRush();
            }
        }
        
        /// <summary>
        /// Parity of secondsLeft that plays the left rush sound; -1 means it is picked on the next
        /// tick.
        /// </summary>
        private int mainTickModulo = 0;

        /// <summary>
        /// Plays per-second sounds only while the player has not answered. Under rush the sounds
        /// alternate left and right. For example, a first tick at 7 sets parity 1, so 7 plays left,
        /// 6 plays right and 5 plays left. Without rush, each of the last 5 seconds plays the
        /// countdown sound.
        /// </summary>
        private void OnTimerTick(int secondsLeft) {
            if(playerAnswered) return;
            
            if(mainTickModulo == -1) mainTickModulo = secondsLeft % 2;
            
            if (rushActiveOnPlayer) {
                if (secondsLeft % 2 == mainTickModulo) soundManager.PlaySFX(this.gameSounds.AttackRushLeft, -0.3f, -1);
                else soundManager.PlaySFX(this.gameSounds.AttackRushRight, 0.4f, -1);
            }
            else if (secondsLeft <= 5) {
                soundManager.PlaySFX(this.gameSounds.CountDownLastSecond, 0f);
            }
        }

        /// <summary>
        /// Clears every player-side effect whose end stamp is still set, and runs at the player's
        /// round end.
        /// </summary>
        private void EndEffects() {
            if (rushEndTime > 0) EndRush();
            if (freezeEndTime > 0) EndFreeze();
            if (blackoutEndTime > 0) EndBlackout();
        }

        private void EndFreeze() {
            freezeEndTime = 0;
            FreezeEffectOverlay.StopFreeze();
            foreach (var answerButton in answerButtons) answerButton.OnEndFreeze(FreezeFadeDuration, FreezeFadeEase);

            // If a rush is still active, the debuff icon falls back to the rush icon instead of
            // disappearing.
            if (rushEndTime > 0) {
                PlayerDebuff.color = RushIconColor;
                PlayerDebuff.sprite = this.gameModel.Powerups.Get(PowerupId.AttackTimewarp).Data.Sprite;
            }
            else PlayerDebuff.gameObject.SetActive(false);
        }

        /// <summary>
        /// Restores the question and answers. The answers learn whether a freeze is still running,
        /// so they can stay frozen.
        /// </summary>
        private void EndBlackout() {
            blackoutEndTime = 0;
            Question.gameObject.SetActive(true);
            BlackoutEffectOverlay.StopBlackout();
            if (rushEndTime > 0) RushEffectOverlay.StartRush();
            foreach (var answerButton in answerButtons) {
                var frozen = freezeEndTime > 0;
                answerButton.OnEndBlackout(frozen);
            }

            // The debuff icon falls back first to freeze, then to rush, and is hidden only when
            // neither is active.
            if (freezeEndTime > 0) {
                Timer.ShowOverlayUntil(freezeEndTime, FreezeColor);
                PlayerDebuff.color = FreezeIconColor;
                PlayerDebuff.sprite = this.gameModel.Powerups.Get(PowerupId.AttackFreeze).Data.Sprite;
            } else if (rushEndTime > 0) {
                PlayerDebuff.color = RushIconColor;
                PlayerDebuff.sprite = this.gameModel.Powerups.Get(PowerupId.AttackTimewarp).Data.Sprite;
            } else {
                PlayerDebuff.gameObject.SetActive(false);
            }
        }

        private void EndRush() {
            rushEndTime = 0;
            RushEffectOverlay.StopRush();
            PlayerDebuff.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns the header, answers and power-ups to their neutral look and marks the current
        /// round on the progress bar.
        /// </summary>
        private void ResetGUIState() {
            PlayerScoreHex.color = DefaultScoreHexColor;
            OpponentScoreHex.color = DefaultScoreHexColor;
            PlayerShield.gameObject.SetActive(false);
            OpponentShield.gameObject.SetActive(false);
            PlayerDebuff.gameObject.SetActive(false);
            OpponentDebuff.gameObject.SetActive(false);
            AnswerButton0.ChangeState(AnswerButton.State.Waiting);
            AnswerButton1.ChangeState(AnswerButton.State.Waiting);
            AnswerButton2.ChangeState(AnswerButton.State.Waiting);
            AnswerButton3.ChangeState(AnswerButton.State.Waiting);
            PowerupButton0.ChangeState(PowerupButton.State.Waiting);
            PowerupButton1.ChangeState(PowerupButton.State.Waiting);
            PowerupButton2.ChangeState(PowerupButton.State.Waiting);
            QuizProgressBar.ChangeState(round, QuizProgressBar.State.Current);
        }

        private void ShowIntermission() {
            // After the first intermission, PrepReceived waits only for the 3-second window.
            firstIntermission = false;
            
            IntermissionLayout.SetActive(true);
            Question.gameObject.SetActive(false);
            Timer.gameObject.SetActive(false);
            AnswersLayout.SetActive(false);
            ResetGUIState();
        }

        private void ShowAnswers() {
            QueueLayout.SetActive(false);
            IntermissionLayout.SetActive(false);
            Question.gameObject.SetActive(true);
            AnswersLayout.SetActive(true);
            
            // In a tutorial the timer appears only after step 2; steps up to 2 show or hide it
            // through their own paths.
            if (this.tutorial != null) {
                if (this.tutorial.Step > 2) Timer.gameObject.SetActive(true);
            } else Timer.gameObject.SetActive(true);
        }

        private void ShowError() {
            Question.gameObject.SetActive(true);
            IntermissionLayout.SetActive(false);
            AnswersLayout.SetActive(false);
            Timer.gameObject.SetActive(false);
        }

        // Results

        private void EndGame() {
            // Setting End first makes this and EndGameWithDelay mutually exclusive, so the results
            // run only once.
            if (state == State.End) return;

            state = State.End;
            _EndGame();
        }

        private IEnumerator EndGameWithDelay(float delay) {
            // End is set before waiting, so the 6-second PrepIncoming path cannot also end the
            // game. WaitForSeconds follows scaled game time, unlike the real-time checks
            // elsewhere.
            if (state == State.End) yield break;

            state = State.End;
            yield return new WaitForSeconds(delay);
            _EndGame();
        }

        /// <summary>
        /// Closes the protocol, logs the final counts and then fetches or builds the results.
        /// </summary>
        private void _EndGame() {
            this.game.EndProtocol();

            var properties = new Dictionary<string, long> {
                {"Score", gameAnalytics.Score},
                {"Correct", gameAnalytics.CorrectAnswers},
                {"Wrong", gameAnalytics.WrongAnswers},
                {"NoAnswer", gameAnalytics.NoAnswer},
                {"PowerupsUsed", gameAnalytics.PowerupsUsed}
            };

            if (!singlePlayer) {
                // Won is 1 only for a strictly higher score, so a draw logs 0.
                properties.Add("Won", gameAnalytics.Score > gameAnalytics.OpponentScore ? 1 : 0);
                properties.Add("OpponentScore", gameAnalytics.OpponentScore);
            }

            this.analyticsManager.LogEvent("Quiz", singlePlayer ? "EndSingle" : "End", properties);
            GetGameResults(0);
        }

        /// <summary>
        /// A tutorial builds the results locally from the tutorial's prepared states. Anything but
        /// a win keeps the old XP and trophies, copied into new states.
        /// </summary>
        private void GetGameResults(int retryCount) {
            if (TutorialGame != null) {
                var outcome = GameOutcome.Won;

                // Compares the final scores. For example, 500 to 500 is a Draw, 400 to 500 is
                // Lost, and anything higher is Won.
                if (gameAnalytics.Score == gameAnalytics.OpponentScore) outcome = GameOutcome.Draw;
                else if(gameAnalytics.Score < gameAnalytics.OpponentScore) outcome = GameOutcome.Lost;

                var tutorialResults = tutorial.GetGameResults(); 
                PlayedGameResults_Opponent opponent = null;

                // The opponent entry is filled only for a tutorial bot game; otherwise the results
                // carry null.
                if(this.isBotGame) opponent = new PlayedGameResults_Opponent(TutorialGame.BotName, TutorialGame.BotAvatarUrl, gameAnalytics.OpponentScore);

                var newXp = outcome == GameOutcome.Won ? tutorialResults.XpNew : new XpState(tutorialResults.XpOld.Xp, tutorialResults.XpOld.XpNext, tutorialResults.XpOld.Level, tutorialResults.XpOld.Unlocks);
                var newTrophies = outcome == GameOutcome.Won ? tutorialResults.TrophiesNew : new TrophiesState(tutorialResults.TrophiesOld.Trophies, tutorialResults.TrophiesOld.League, tutorialResults.TrophiesOld.Unlocks);
                var results = new PlayedGameResults(outcome, gameAnalytics.Score, 0, gameModel.Currency, tutorialResults.XpOld, newXp, tutorialResults.TrophiesOld, newTrophies, tutorialResults.Pack, tutorialResults.Slot, opponent);

                var profile = gameModel.Profile;
                // Both league arguments take the new league, and XP and level follow newXp, so a
                // non-win writes back the old values.
                var profileBase = new PlayerProfile_Base(profile.Name, profile.Avatar, newXp.Level, newXp.Xp, newXp.XpNext, profile.CardsFound, profile.CardsTotal, 
                    newTrophies.League, newTrophies.League, newTrophies.Trophies);

                gameModel.Profile.Update(profileBase);
                gameModel.LastPlayedGameResults = results;
                tutorial.OnGameCompleted(results);
                NavigateToResultsScene();
                return;
            }
            
            // A network game asks the server for the last results. If they exist, it refreshes the
            // game state before showing them. A null result retries immediately, up to retryCount
            // 3, which makes four requests in all, and then goes home.
            Services.Current.GameManager.GetLastPlayedGameResults(results => {
                if (results != null) {
                    Services.Current.GameManager.GetState(() => { NavigateToResultsScene(); },
                        reason => { NavigateToHomeScene(); }
                    );
                }
                else if (retryCount < 3) GetGameResults(retryCount + 1);
                else NavigateToHomeScene();
            });
        }

        private void NavigateToResultsScene() {
            // Opens the results scene with Home as its back target.
            Services.Current.SceneManager.ChangeScene(Scene.Results, Scene.Home);
        }

        private void NavigateToHomeScene() {
            // Goes to Home without keeping the quiz as a back target.
            Services.Current.SceneManager.ChangeSceneNoBack(Scene.Home);
        }

        private void NavigateToCompetitionsScene() {
            Services.Current.SceneManager.ChangeSceneNoBack(Scene.Competitions);
        }

        /// <summary>
        /// Running totals for one match. A reconnect keeps them, because StartGame recreates them
        /// only before the first GAME message.
        /// </summary>
        private struct GameAnalytics {
            public int Score;
            public int OpponentScore;
            public int CorrectAnswers;
            public int WrongAnswers;
            public int NoAnswer;
            public int PowerupsUsed;
        }

        /// <summary>
        /// Round lifecycle states; see UpdateLocalState and ProcessInboundMessageQueue for the
        /// transitions.
        /// </summary>
        private enum State {
            Init,
            PrepIncoming,
            PrepReceived,
            QuizIncoming,
            QuizReceived,
            QuizShow,
            QuizInProgress,
            QuizTutorialInProgress,
            PlayerRoundEnded,
            End
        }

        private void OnAnswerClicked(AnswerButton answerButton) {
            // Clicks count only while the answer window is open and the protocol is ready.
            if (!canAnswer || !game.Ready) return;
            int buttonIndex;

            // Any button other than 0, 1 or 2 is treated as index 3.
            if (answerButton == AnswerButton0) buttonIndex = 0;
            else if (answerButton == AnswerButton1) buttonIndex = 1;
            else if (answerButton == AnswerButton2) buttonIndex = 2;
            else buttonIndex = 3;

            if (TutorialGame != null) {
                // In tutorial step 2 round 0, answers are blocked until the assist power-up has
                // been used.
                if (tutorial.Step == 2 && round == 0 && PowerupButton0.GetState() != PowerupButton.State.Used) {
                    return;
                }

                // In a non-bot tutorial a wrong pick is marked locally and not sent, so only the
                // correct answer reaches the protocol.
                if (buttonIndex != TutorialGame.CorrectAnswerIdx && !TutorialGame.IsBotGame) {
                    answerButtons[buttonIndex].ChangeState(AnswerButton.State.Wrong);
                    soundManager.PlaySFX(this.gameSounds.WrongAnswer);
                    return;
                }
            }

            // The result comes back as TRUE; nothing is changed here beyond sending.
            game.Send(new Game.Protocol.Outbound.AnswMessage(round, buttonIndex));
        }

        private void OnPowerupClicked(PowerupButton powerupButton) {
            // The click only sends a request; the button and effects change when the PUxx
            // confirmation arrives.
            if (!game.Ready) return;

            if(tutorial != null) {
                tutorial.Hand.Visible = false;

                // In tutorial step 2 round 0, the first power-up click starts the paused round,
                // with the timer running roundDuration seconds from now.
                if (TutorialGame != null && tutorial.Step == 2 && round == 0 && PowerupButton0.GetState() != PowerupButton.State.Used) {
                    TutorialGame.StartRound();
                    mainTickModulo = 0;
                    Timer.SetTimer(DateTime.UtcNow.AddSeconds(this.roundDuration));
                    endOfQuizTime = Timer.RealtimeWhenZero;
                    Timer.gameObject.SetActive(true);
                    Timer.Resume();
                }
            }

            // The power-up id is sent as a byte together with the current round.
            game.Send(new PUxxMessage((byte) powerupButton.Powerup.Data.Id, round));
        }
    }
}
