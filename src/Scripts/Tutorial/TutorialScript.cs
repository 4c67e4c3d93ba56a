/*
 * Runs a scripted tutorial as a small state machine of three steps, each with its own integer
 * sub-state, both saved in PlayerPrefs so a restart resumes where the player stopped. Activate
 * builds the steps and restores progress; enabling the object subscribes to scene changes and
 * sends the player to the first scene. Scene scripts and game code report events here, and each
 * event is forwarded to the current step together with the last known scene and state. Steps move
 * the player on through UpdateState and their completion callback, which runs ToNextStep until the
 * last step ends and CompleteTutorial restores normal services.
 */
using System;
using System.Collections.Generic;
using Scripts.Museum;
using Scripts.PowerupSelection;
using UnityEngine;
using Commons.Unity;
using Commons.Unity.Logging;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;

namespace Scripts.Tutorial
{
    /// <summary>
    /// Only one instance is expected to be live: OnEnable publishes it as Current and OnDisable
    /// clears it. Every forwarding method indexes the steps list, so none of them can be used
    /// before Activate has filled it.
    /// </summary>
    public class TutorialScript: MonoBehaviour
    {
        /// <summary>
        /// The card granted and shown progressing in the first reward pack.
        /// </summary>
        public const int TARGET_CARD = 1106;
        private const string TAG = "TutorialScript";

        static PlayedGameResults_OldState oldState = new PlayedGameResults_OldState(0, 30, 1, 0, LeagueId.TutorialLeague);
        static PlayedGameResults_NewState newState = new PlayedGameResults_NewState(0, 30, 1, 0, LeagueId.TutorialLeague);
        /// <summary>
        /// The old and new states form a chain: each new state matches the next old state
        /// (10,30,1,30, then 20,30,1,60). The third game result then jumps to 0,100,2,100.
        /// </summary>
        static PlayedGameResults_OldState oldState1 = new PlayedGameResults_OldState(0, 30, 1, 0, LeagueId.TutorialLeague);
        static PlayedGameResults_NewState newState1 = new PlayedGameResults_NewState(10, 30, 1, 30, LeagueId.TutorialLeague);
        static PlayedGameResults_OldState oldState2 = new PlayedGameResults_OldState(10, 30, 1, 30, LeagueId.TutorialLeague);
        static PlayedGameResults_NewState newState2 = new PlayedGameResults_NewState(20, 30, 1, 60, LeagueId.TutorialLeague);
        static PlayedGameResults_OldState oldState3 = new PlayedGameResults_OldState(20, 30, 1, 60, LeagueId.TutorialLeague);
        static PlayedGameResults_NewState newState3 = new PlayedGameResults_NewState(0, 100, 2, 100, LeagueId.TutorialLeague);

        /// <summary>
        /// Fake results keyed by step index, read by GetGameResults. Static initializers read
        /// Services.Current.GameModel.Currency when the type is initialized, so the service locator
        /// must be ready before TutorialScript is first used.
        /// </summary>
        private static IDictionary<int, PlayedGameResults> gameResults = new Dictionary<int, PlayedGameResults>
        {
            { 0, new PlayedGameResults(GameOutcome.Won, 1 * 60, 0, Services.Current.GameModel.Currency, oldState1, newState1, PackType.Common, 1) },
            { 1, new PlayedGameResults(GameOutcome.Won, 1 * 60, 0, Services.Current.GameModel.Currency, oldState2, newState2, PackType.Common, 1) },
            { 2, new PlayedGameResults(GameOutcome.Won, 100, 0, Services.Current.GameModel.Currency, oldState3, newState3, PackType.Common, 1) },
        };

        /// <summary>
        /// Currency applied to the player in every Activate call and embedded as the state of both
        /// reward packs.
        /// </summary>
        private static Currency startingState = new Currency(2000, 100);

        /// <summary>
        /// Only steps 0 and 1 have a reward pack, so GetRewardPack throws KeyNotFoundException if
        /// it is called during step 2.
        /// </summary>
        private static IDictionary<int, RewardPack> rewards = new Dictionary<int, RewardPack>
        {
            {
                0,
                new RewardPack(
                    PackType.Common,
                    0,
                    0,
                    new List<CardSlot>{ new CardSlot(TARGET_CARD, 2, 1) },
                    new List<PowerupSlot>(),
                    new List<CharmSlot>(),
                    new RewardPack_State(
                        startingState,
                        new List<CharmCount>(),
                        new List<CardProgress> { new CardProgress(TARGET_CARD, 2, 2, 1, 1, false, 1000, 0) }
                    ))
            },
            {
                1,
                new RewardPack(
                    PackType.Common,
                    0,
                    0,
                    new List<CardSlot>(),
                    new List<PowerupSlot>{ new PowerupSlot(PowerupId.AssistRemoveOne, 3, 0) },
                    new List<CharmSlot>(),
                    new RewardPack_State(
                        startingState,
                        new List<CharmCount>(),
                        new List<CardProgress>() { }
                    ))
            },
        };

        /// <summary>
        /// Copied onto the hand in OnEnable and again on every PointAtTargetScene call, so an
        /// inspector change takes effect on the next pointing.
        /// </summary>
        public bool AnimateHandMovement;

        // step index starts from 0
        private int step;
        /// <summary>
        /// Sub-state inside the current step; only the step's own code gives it meaning. Saved
        /// under "TutorialState" when UpdateState is asked to persist and on every step change.
        /// </summary>
        private int state;
        /// <summary>
        /// Set only by Activate; Awake hides the object while this is false, so placing the prefab
        /// alone does not start the tutorial.
        /// </summary>
        private bool activated;
        private List<TutorialStep> steps = new List<TutorialStep>();

        /// <summary>
        /// Last scene reported through the scene manager's change event; Scene.None until the first
        /// change arrives.
        /// </summary>
        private Scene scene;
        /// <summary>
        /// Scene the current step wants the player in; the hand points toward it whenever the
        /// player is elsewhere.
        /// </summary>
        private Scene targetScene;

        private readonly SceneManager sceneManager = Services.Current.SceneManager;
        private readonly UnityDebugLogger Log = Services.Current.UnityDebugLogger;

        /// <summary>
        /// MinValue means no start time is known, which happens after resuming a saved tutorial;
        /// ToNextStep then logs -1 seconds.
        /// </summary>
        private DateTime stepStartTime = DateTime.MinValue;

        [Header("Prefab Bindings")]
        public GameObject DimOverlay;
        public GameObject BottomOverlay;
        public GameObject Overlay;
        public GameObject ScreenOverlay;
        public HandScript Hand;
        public MentorSpeech MentorSpeech;

        [Header("Mentor positions")]
        public RectTransform MentorLeftTransform;
        public RectTransform MentorRightTransform;
        public RectTransform MentorRightLowTransform;

        [Header("Nav Buttons")]
        public RectTransform HomeButtonTransform;
        public RectTransform PowerupsButtonTransform;
        public RectTransform MuseumButtonTransform;

        [Header("Home Scene")]
        public RectTransform PlayButtonTransform;
        public RectTransform PackSlotTransform;

        [Header("Powerups Scene")]
        public RectTransform HelpPowerupTransform;

        [Header("Results Scene")]
        public RectTransform ContinueTransform;

        [Header("Pack Opening Scene")]
        public RectTransform PackOpeningTransform;

        [Header("Quiz Scene")]
        public RectTransform QuizPowerupHelp;
        public RectTransform AnswerButton1;
        public RectTransform AnswerButton2;
        public RectTransform AnswerButton3;
        public RectTransform AnswerButton4;

        /// <summary>
        /// Non-null only while the component is enabled, so scene scripts can use it to check
        /// whether the tutorial is running.
        /// </summary>
        public static TutorialScript Current { get; private set; }

        /// <summary>
        /// Current listed to be animated, note that one step can have multiple scenes
        /// </summary>
        public int Step
        {
            get { return step; }
        }

        /// <summary>
        /// You should incrememnt this in Quiz scene, corresonds to number of QA's
        /// </summary>
        public int CurrentProgress { get; set; }

        /// <summary>
        /// Fixed target for CurrentProgress; nothing in this class compares the two.
        /// </summary>
        public int RequiredProgress
        {
            get { return 3; }
        }

        /// <summary>
        /// Only raises the flag; unlike CompleteTutorial it neither disables the object nor starts
        /// the post-tutorial services.
        /// </summary>
        public void SetComplete()
        {
            Complete = true;
        }

        public bool Complete { get; private set; }

        /// <summary>
        /// This and the handlers below all pass the event to the current step with the cached scene
        /// and state; the step decides whether the event matters in that state.
        /// </summary>
        public void OnPlayButtonPressed()
        {
            steps[step].OnPlayButtonPressed(scene, state);
        }

        public void OnGameCompleted(PlayedGameResults results)
        {
            steps[step].OnGameCompleted(scene, state, results);
        }

        public void OnClaimSlotReward(int slotIndex)
        {
            steps[step].OnClaimSlotReward(scene, state, slotIndex);
        }

        public void OnPackSlotAdvance(int slotIndex, Action<PackSlot> callback)
        {
            steps[step].OnPackSlotAdvance(scene, state, slotIndex, callback);
        }

        public void OnPowerupSelected(PowerupId powerupId)
        {
            steps[step].OnPowerupSelected(scene, state, powerupId);
        }

        public void OnPowerupTooltip(PowerupId powerupId)
        {
            steps[step].OnPowerupTooltip(scene, state, powerupId);
        }

        public void OnCardViewEnter(Card card)
        {
            steps[step].OnCardViewEnter(scene, state, card);
        }

        public void OnCardViewExit(Card card)
        {
            steps[step].OnCardViewExit(scene, state, card);
        }

        public void OnCardUpgraded(Card card)
        {
            steps[step].OnCardUpgraded(scene, state, card);
        }

        public void OnPackOpened()
        {
            steps[step].OnPackOpened(scene, state);
        }

        public void OnMuseumSceneReady()
        {
            steps[step].OnMuseumSceneReady(scene, state);
        }

        public void OnNicknameSelected()
        {
            steps[step].OnNicknameSelected(scene, state);
        }

        public void OnOverlayPressed()
        {
            steps[step].OnOverlayPressed(scene, state);
        }

        /// <summary>
        /// True while step is 0, 1 or 2. A saved step of 3, written when the last step finishes,
        /// makes it false on a later launch.
        /// </summary>
        public bool OverridesState
        {
            get { return step < 3; }
        }

        public Scene GetTargetScene()
        {
            return steps[step].GetTargetScene(state);
        }

        /// <summary>
        /// Steps call this to advance their own sub-state. Without persist the new state is lost on
        /// restart and the step resumes from the last saved value. The target scene is recomputed
        /// either way, so the hand can retarget at once.
        /// </summary>
        public void UpdateState(int state, bool persist = false)
        {
            this.state = state;
            if (persist)
            {
                PlayerPrefs.SetInt("TutorialState", state);
            }

            Scene targetScene = steps[step].GetTargetScene(state);
            UpdateTargetScene(targetScene);
        }

        /// <summary>
        /// Must run before the object is enabled, since OnEnable indexes the steps list. Each
        /// step's completion callback names the following index, so step i always finishes with
        /// ToNextStep(i + 1, 0).
        /// </summary>
        public void Activate()
        {
            steps.Add(new TutorialStep1(this, () => ToNextStep(1, 0)));
            steps.Add(new TutorialStep2(this, () => ToNextStep(2, 0)));
            steps.Add(new TutorialStep3(this, () => ToNextStep(3, 0)));

            step = 0;
            state = 0;
            // The saved state is read only when a saved step exists, and negative values are
            // clamped to 0. A fresh player therefore starts at step 0, state 0.
            if (PlayerPrefs.HasKey("TutorialStep"))
            {
                step = PlayerPrefs.GetInt("TutorialStep");
                if (PlayerPrefs.HasKey("TutorialState"))
                {
                    state = PlayerPrefs.GetInt("TutorialState");
                }
            }
            if (step < 0) step = 0;
            if (state < 0) state = 0;

            // Timing and the start event are recorded only for a truly fresh start; resuming
            // mid-tutorial leaves stepStartTime unset.
            if (step == 0 && state == 0)
            {
                stepStartTime = Services.Current.GameManager.ServerTimeNow;
                Services.Current.AnalyticsManager.LogEvent("Tutorial", "StepStart_1");
            }

            Services.Current.GameModel.UpdateCurrency(startingState);
            // In-game notifications stay off until InitalizePostTutorialServices turns them back
            // on.
            Services.Current.IngameNotificationManager.DisableNotifications();

            activated = true;
            // activated is set before activation, so if this is the object's first activation,
            // Awake sees true and does not hide it again; OnEnable then runs.
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Starts the services held back during the tutorial; called by CompleteTutorial once the
        /// last step ends.
        /// </summary>
        public void InitalizePostTutorialServices()
        {
            Services.Current.NotificationManager.Initialize();
            Services.Current.AnalyticsManager.InitializeFirebase();
            Services.Current.IngameNotificationManager.EnableNotifications();
        }

        /// <summary>
        /// One dim overlay is shared: it is reparented under the bottom or the top container, with
        /// local layout kept, rather than kept as two copies.
        /// </summary>
        public void ShowBottomOverlay()
        {
            DimOverlay.transform.SetParent(BottomOverlay.transform, false);
            DimOverlay.SetActive(true);
        }

        /// <summary>
        /// Both hide methods return the overlay to the top container, so a later ShowTopOverlay
        /// only needs to activate it.
        /// </summary>
        public void HideBottomOverlay()
        {
            DimOverlay.SetActive(false);
            DimOverlay.transform.SetParent(Overlay.transform, false);
        }

        public void ShowTopOverlay()
        {
            DimOverlay.transform.SetParent(Overlay.transform, false);
            DimOverlay.SetActive(true);
        }

        public void HideTopOverlay()
        {
            DimOverlay.SetActive(false);
            DimOverlay.transform.SetParent(Overlay.transform, false);
        }

        public HomeScene HomeScene { get; private set; }

        public PowerupsManager PowerupsManager { get; private set; }

        public MuseumScript MuseumManager { get; private set; }

        public QuizManager QuizManager { get; private set; }

        public ResultsScene ResultsScene { get; private set; }

        // used to populate the GameResults panel when displaying it
        public PlayedGameResults GetGameResults()
        {
            return gameResults[step];
        }

        // used to populate the PackRoom panel when displaying it
        public RewardPack GetRewardPack()
        {
            return rewards[step];
        }

        /// <summary>
        /// Deactivates an instance whose object starts active, so the tutorial stays off until
        /// Activate is called.
        /// </summary>
        void Awake()
        {
            if (!activated)
            {
                this.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Picks the opening scene from the restored step and state. Nickname and Home replace the
        /// stack with no way back, while Quiz gets Home as its back target. The step's OnActivated
        /// runs before the scene change is requested.
        /// </summary>
        void OnEnable()
        {
            Current = this;
            sceneManager.OnSceneChanged += OnSceneChanged;

            Hand.Visible = false;
            MentorSpeech.Visible = false;
            Hand.AnimateMovement = AnimateHandMovement;

            targetScene = steps[step].GetTargetScene(state);
            steps[step].OnActivated(state);

            if (targetScene == Scene.Nickname)
            {
                sceneManager.ChangeSceneNoBack(Scene.Nickname);
            }
            else if (targetScene == Scene.Quiz)
            {
                sceneManager.ChangeScene(Scene.Quiz, Scene.Home, reload: false);
            }
            else
            {
                sceneManager.ChangeSceneNoBack(Scene.Home);
            }
        }

        /// <summary>
        /// Unsubscribes, so a disabled tutorial no longer receives scene changes; CompleteTutorial
        /// relies on this when it deactivates the object.
        /// </summary>
        private void OnDisable()
        {
            Current = null;
            sceneManager.OnSceneChanged -= OnSceneChanged;
        }

        /// <summary>
        /// Called on every scene entry before the new scene's manager is stored, so a step never
        /// sees a manager left over from the previous scene.
        /// </summary>
        private void NullifyReferences()
        {
            HomeScene = null;
            PowerupsManager = null;
            MuseumManager = null;
            QuizManager = null;
        }

        /// <summary>
        /// Deactivating first triggers OnDisable, which clears Current and unsubscribes before the
        /// post-tutorial services start. Both the success and failure callbacks of the server data
        /// load go to Home, so a failed load still leaves the tutorial.
        /// </summary>
        private void CompleteTutorial()
        {
            Complete = true;
            gameObject.SetActive(false);

            InitalizePostTutorialServices();

            Services.Current.GameManager.LoadServerData(() =>
            {
                Services.Current.SceneManager.ChangeSceneNoBack(Scene.Home);
            }, (reason) =>
            {
                Services.Current.SceneManager.ChangeSceneNoBack(Scene.Home);
            });

            Services.Current.SoundManager.PlayMusic(new SoundManager.PlayParams(Services.Current.GameModel.GameSounds.MainMenuMusic, 2f, 0, true));
        }

        /// <summary>
        /// Example: step 0 calls ToNextStep(1, 0). This logs StepFinished_1 and reports index 0 as
        /// completed, then sets step 1, state 0, saves both and logs StepStart_2. With three steps,
        /// ToNextStep(3, 0) saves step 3 and completes the tutorial.
        /// </summary>
        private void ToNextStep(int nextStep, int startingState)
        {
            // -1 is logged when the step's start time is unknown, for example after resuming from
            // PlayerPrefs.
            int timeSpentOnStep = -1;
            if (stepStartTime != DateTime.MinValue)
            {
                var now = Services.Current.GameManager.ServerTimeNow;
                timeSpentOnStep = (int)(now - stepStartTime).TotalSeconds;
            }

            Services.Current.AnalyticsManager.LogEvent("Tutorial", "StepFinished_" + (step + 1), "StepTime", (long)timeSpentOnStep);
            Services.Current.GameManager.Parallel.TutorialStepCompleted(nextStep - 1);

            if (nextStep >= steps.Count)
            {
                PlayerPrefs.SetInt("TutorialStep", nextStep);
                PlayerPrefs.SetInt("TutorialState", 0);
                CompleteTutorial();
            }
            else
            {
                step = nextStep;
                state = startingState;

                PlayerPrefs.SetInt("TutorialStep", step);
                PlayerPrefs.SetInt("TutorialState", state);

                if (step < steps.Count)
                {
                    // The new step is activated and then given the current scene through
                    // OnSceneSwitch, so it reacts immediately and does not wait for the player to
                    // navigate.
                    Scene targetScene = steps[step].GetTargetScene(state);
                    UpdateTargetScene(targetScene);
                    stepStartTime = Services.Current.GameManager.ServerTimeNow;
                    Services.Current.AnalyticsManager.LogEvent("Tutorial", "StepStart_" + (step + 1));
                    steps[step].OnActivated(state);
                    OnSceneSwitch(scene);
                }
            }
        }

        /// <summary>
        /// Returns early when the target is unchanged, so repeated UpdateState calls with the same
        /// target do not flicker the hand. The hand only points if the player is not already in the
        /// new target.
        /// </summary>
        private void UpdateTargetScene(Scene targetScene)
        {
            if (this.targetScene == targetScene) return;
            this.targetScene = targetScene;

            Hand.Visible = false;
            if (scene != targetScene)
            {
                PointAtTargetScene();
            }
        }

        /// <summary>
        /// The scene is recorded before pointing because PointAtTargetScene chooses the button from
        /// it. The step's OnSceneChanging runs last and can still hide the hand or cancel
        /// tap-to-continue.
        /// </summary>
        private void OnSceneChanged(Scene oldScene, Scene newScene)
        {
            if (oldScene == newScene) return;

            scene = newScene;
            if (newScene == targetScene)
            {
                Hand.Visible = false;
            }
            else
            {
                PointAtTargetScene();
            }

            steps[step].OnSceneChanging(oldScene, newScene, state);
        }

        /// <summary>
        /// Entry point for a step's per-scene logic, reached when a scene script reports it is
        /// ready and after each step change.
        /// </summary>
        private void OnSceneSwitch(Scene newScene)
        {
            if (newScene == targetScene)
            {
                steps[step].OnTargetScene(newScene, state);
            }
            else
            {
                steps[step].OnAnotherScene(newScene, state);
            }
        }

        /// <summary>
        /// Chooses which navigation button the hand points at, from the current and target scenes.
        /// Example: target Quiz while in Museum points at the Home button; once Home is reached, it
        /// points at the Play button. Unlisted source scenes throw ArgumentException for the
        /// Powerups, Museum and Quiz targets, while a Home target or any other target does nothing.
        /// </summary>
        private void PointAtTargetScene()
        {
            // Settings opens over the current scene, so pointing from it would move the hand off
            // its real target.
            if (scene == Scene.Settings) return; // prevent hand deactivation if settings opens

            Hand.AnimateMovement = AnimateHandMovement;
            switch (targetScene)
            {
                case Scene.Home: // from powerups or museum -> HOME (step2)
                    {
                        switch (scene)
                        {
                            case Scene.Powerups:
                            case Scene.Shop:
                            case Scene.Museum:
                            case Scene.Leaderboards:
                                Hand.PointAt(HomeButtonTransform);
                                break;
                        }
                        break;
                    }

                case Scene.Powerups:
                    {
                        switch (scene)
                        {
                            case Scene.Home:
                            case Scene.Shop:
                            case Scene.Museum:
                            case Scene.Leaderboards:
                                Hand.PointAt(PowerupsButtonTransform);
                                break;
                            case Scene.PackOpening:
                                break;
                            default:
                                throw new ArgumentException(string.Format("Invalid scene transition {0} -> {1}", scene, targetScene));
                        }
                        break;
                    }

                case Scene.Museum:
                    {
                        switch (scene)
                        {
                            case Scene.Home:
                            case Scene.Powerups:
                            case Scene.Shop:
                            case Scene.Leaderboards:
                                Hand.PointAt(MuseumButtonTransform);
                                break;
                            case Scene.PackOpening:
                                break;
                            default:
                                throw new ArgumentException(string.Format("Invalid scene transition {0} -> {1}", scene, targetScene));
                        }
                        break;
                    }

                case Scene.Quiz:
                    {
                        switch (scene)
                        {
                            case Scene.Home:
                                Hand.PointAt(PlayButtonTransform);
                                break;
                            case Scene.Powerups:
                            case Scene.Shop:
                            case Scene.Museum:
                            case Scene.Leaderboards:
                                Hand.PointAt(HomeButtonTransform);
                                break;
                            case Scene.Results:
                                break;
                            default:
                                throw new ArgumentException(string.Format("Invalid scene transition {0} -> {1}", scene, targetScene));
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Scene scripts call these overloads when their scene is ready. All are no-ops while the
        /// tutorial is inactive, and all report the scene manager's current scene rather than the
        /// argument.
        /// </summary>
        public void OnSceneEnter(Scene scene)
        {
            if (!isActiveAndEnabled) return;
            NullifyReferences();
            OnSceneSwitch(sceneManager.CurrentScene);
        }

        /// <summary>
        /// Stores the home scene for the steps and hides its free and daily pack entries before the
        /// step reacts.
        /// </summary>
        public void OnSceneEnter(HomeScene homeScene)
        {
            if (!isActiveAndEnabled) return;
            NullifyReferences();
            HomeScene = homeScene;

            // This all could also be done in HomeScene.Start, but to avoid modifying core code...
            HomeScene.FreePack.SetActive(false);
            HomeScene.DailyPack.SetActive(false);
            OnSceneSwitch(sceneManager.CurrentScene);
        }

        public void OnSceneEnter(PowerupsManager powerupsManager)
        {
            if (!isActiveAndEnabled) return;
            NullifyReferences();
            PowerupsManager = powerupsManager;
            OnSceneSwitch(sceneManager.CurrentScene);
        }

        public void OnSceneEnter(MuseumScript museumScript)
        {
            if (!isActiveAndEnabled) return;
            NullifyReferences();
            MuseumManager = museumScript;
            OnSceneSwitch(sceneManager.CurrentScene);
        }

        public void OnSceneEnter(QuizManager quizManager)
        {
            if (!isActiveAndEnabled) return;
            NullifyReferences();
            QuizManager = quizManager;
            OnSceneSwitch(sceneManager.CurrentScene);
        }

        /// <summary>
        /// No manager is kept for pack opening; the step only learns which scene is current.
        /// </summary>
        public void OnSceneEnter(PackOpening packOpening)
        {
            if (!isActiveAndEnabled) return;
            NullifyReferences();
            OnSceneSwitch(sceneManager.CurrentScene);
        }

        #region Helper classes

        private class SceneParams
        {
            public bool PreventUserAction;
            public bool HideHand;
        }

        #endregion
    }

    /// <summary>
    /// Base class for one tutorial step. TutorialScript calls the public hooks, and the scene hooks
    /// do shared hand, mentor and overlay work before delegating to the abstract Internal methods.
    /// A step signals that it is finished by invoking onComplete, which advances the tutorial.
    /// </summary>
    public abstract class TutorialStep
    {
        /// <summary>
        /// Scene for which a delayed tap-to-continue hand is armed; Scene.None means none is armed.
        /// </summary>
        private Scene tapToContinueScene = Scene.None;
        private CoroutineWrapper tapToContinue;

        /// <summary>
        /// onComplete Action is invoked once your step completes
        /// </summary>
        public TutorialStep(TutorialScript tutorial, Action onComplete)
        {
            this.tutorial = tutorial;
            this.onComplete = onComplete;

            tapToContinue = new CoroutineWrapper(unityServices);
        }

        public abstract void OnActivated(int state);

        /// <summary>
        /// True between OnTargetScene and the next OnSceneChanging.
        /// </summary>
        protected bool IsTargetScene { get; private set; }

        #region game events

        public virtual void OnGameCompleted(Scene scene, int state, PlayedGameResults results) { }

        public virtual void OnClaimSlotReward(Scene scene, int state, int slotIndex) { }

        public virtual void OnOverlayPressed(Scene scene, int state) { }

        public virtual void OnPlayButtonPressed(Scene scene, int state) { }

        public virtual void OnPackSlotAdvance(Scene scene, int state, int slotIndex, Action<PackSlot> callback) { }

        public virtual void OnPowerupSelected(Scene scene, int state, PowerupId powerupId) { }

        public virtual void OnPowerupTooltip(Scene scene, int state, PowerupId powerupId) { }

        public virtual void OnCardViewEnter(Scene scene, int state, Card card) { }

        public virtual void OnCardViewExit(Scene scene, int state, Card card) { }

        public virtual void OnCardUpgraded(Scene scene, int state, Card card) { }

        public virtual void OnPackOpened(Scene scene, int state) { }

        public virtual void OnMuseumSceneReady(Scene scene, int state) { }

        public virtual void OnNicknameSelected(Scene scene, int state) { }

        #endregion

        #region tap to continue

        /// <summary>
        /// Helper method to display a hand to tell the user to tap to continue after a short delay, and only if the current scene has not changed
        /// </summary>

        public void ShowTapToContinue(Scene scene, float delay, RectTransform handTarget)
        {
            tapToContinueScene = scene;
            tapToContinue.Wrap(unityServices.CallWithDelay(delay, () =>
            {
                if (this.tapToContinueScene == scene)
                {
                    tutorial.Hand.PointAt(handTarget);
                    tutorial.Hand.Visible = true;
                }
            }));
        }

        /// <summary>
        /// Clears the armed scene before stopping the coroutine, so even a callback that still
        /// fires finds no match.
        /// </summary>
        public void HideTapToContinue()
        {
            tapToContinueScene = Scene.None;
            tapToContinue.Stop();
            tutorial.Hand.Visible = false;
        }

        #endregion

        #region utils

        readonly UnityServices unityServices = Services.Current.UnityServices;

        protected TutorialScript tutorial;
        protected Action onComplete;

        protected abstract void OnGoalCompleted(Scene scene, int state);

        #endregion

        #region scene events

        /// <summary>
        /// TutorialScript calls this for the step's current state whenever the state or step
        /// changes, to decide where the hand should lead.
        /// </summary>
        public abstract Scene GetTargetScene(int state);

        /// <summary>
        /// Entering the target scene always removes the bottom overlay before the step adds its own
        /// guidance.
        /// </summary>
        public void OnTargetScene(Scene scene, int state)
        {
            IsTargetScene = true;
            tutorial.HideBottomOverlay();
            OnTargetSceneInternal(scene, state);
        }

        protected abstract void OnTargetSceneInternal(Scene scene, int state);

        /// <summary>
        /// Outside the target, the hand is shown to lead the player back, except in None or
        /// Settings.
        /// </summary>
        public void OnAnotherScene(Scene scene, int state)
        {
            tutorial.Hand.Visible = scene != Scene.None && scene != Scene.Settings;
            OnAnotherSceneInternal(scene, state);
        }

        protected abstract void OnAnotherSceneInternal(Scene scene, int state);

        /// <summary>
        /// Here the hand and mentor can only be hidden, never shown: each stays visible only if it
        /// already was and the new scene is neither None nor Settings. Tap-to-continue is cancelled
        /// unless the player is entering the scene it was armed for.
        /// </summary>
        public virtual void OnSceneChanging(Scene oldScene, Scene newScene, int state)
        {
            IsTargetScene = false;
            tutorial.MentorSpeech.Visible = tutorial.MentorSpeech.Visible && newScene != Scene.None && newScene != Scene.Settings;
            tutorial.Hand.Visible = tutorial.Hand.Visible && newScene != Scene.None && newScene != Scene.Settings;
            if (newScene != tapToContinueScene) { HideTapToContinue(); }
            OnSceneChangingInternal(oldScene, newScene, state);
        }

        protected abstract void OnSceneChangingInternal(Scene oldScene, Scene newScene, int state);

        #endregion

    }
}
