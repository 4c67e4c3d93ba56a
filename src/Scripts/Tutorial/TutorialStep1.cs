/*
 * Runs the first tutorial step as a state machine whose int state comes from the State enum and is
 * stored by the TutorialScript, along the path PlayGame, OpenPack, ShowPackRewards, UpgradeCard,
 * GoHome. Game callbacks such as a finished game, a pack slot tap, a claimed reward, a card
 * upgrade or a scene arrival each check the current state. When it is the state they serve, they
 * call OnGoalCompleted, which moves to the next state through tutorial.UpdateState, or calls
 * onComplete at GoHome. OnActivated rebuilds the powerups, pack slot and card progress that the
 * entered state expects. Mentor texts are read from mentorSpeech through the shared textIdx
 * cursor, and each text sequence installs a new tapChain that overlay taps step through.
 */
using System;
using System.Collections.Generic;
using Commons.Unity;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using Scripts.Museum;
using UnityEngine;
using Commons.Logging;

namespace Scripts.Tutorial {
    /// <summary>
    /// TutorialStep2 and TutorialStep3 derive from this class and reuse its handlers and helpers;
    /// because the handlers call the virtual OnGoalCompleted, a subclass override changes where
    /// each inherited handler leads.
    /// </summary>
    public class TutorialStep1 : TutorialStep {
        private const string TAG = "Tutorial Step 1";

        private readonly DebugLogger Log = Services.Current.DebugLogger;
        private readonly GameModel gameModel = Services.Current.GameModel;
        private readonly GameManager gameManager = Services.Current.GameManager;
        private readonly UnityServices unityServices = Services.Current.UnityServices;
        private readonly LocalizationManager lm = Services.Current.LocalizationManager;

        /// <summary>
        /// Used as the pack's unlock duration, to compute its end time and to delay the switch to
        /// Unlocked.
        /// </summary>
        protected const int UNLOCK_SECONDS = 5;

        /// <summary>
        /// These are indices into mentorSpeech where each text sequence starts; ShowNextText then
        /// walks forward one entry per call, so reordering mentorSpeech shifts every sequence.
        /// </summary>
        protected const int TEXT_TUTORIAL_START = 0;
        protected const int TEXT_UNLOCK_PACK = 4;
        protected const int TEXT_CARD_UNLOCKED = 5;
        protected const int TEXT_CARD_UPGRADE = 7;
        protected const int TEXT_NEXT_QUIZ = 9;
        protected const int TEXT_POWERUP_FOUND = 10;
        protected const int TEXT_MENTOR_MATCH = 12;
        protected const int TEXT_TUTORIAL_COMPLETE = 15;

        /// <summary>
        /// The values are stored and compared as plain ints, so these numbers must not change.
        /// </summary>
        protected enum State {
            PlayGame = 0,
            OpenPack = 1000,
            ShowPackRewards = 2000,
            SelectPowerup = 3000,
            UpgradeCard = 5000,
            GoHome = 6000,
            SelectNickname = 7000,
            Done = 100000
        }

        /// <summary>
        /// This cursor into mentorSpeech is shared by every text sequence. Its value also works as
        /// a guard: OnAnotherSceneInternal and OnCardViewEnter start a sequence only while textIdx
        /// still equals that sequence's start, and ShowNextText moves it past that start, so each
        /// sequence plays once.
        /// </summary>
        protected int textIdx;

        /// <summary>
        /// OpenPack sets this when it has just created the locked pack, so the hand appears after a
        /// 1.5 second delay instead of at once; it is cleared on that first use.
        /// </summary>
        private bool waitForAnimation;

        /// <summary>
        /// Overlay taps run this chain through OnOverlayPressed; each text method replaces it with
        /// a new chain, dropping whatever the previous chain had left.
        /// </summary>
        protected CallChain tapChain;
        /// <summary>
        /// These wrap delayed hand actions so Stop can cancel them; scene changes and card view
        /// exits stop them so a delay scheduled in one scene doesn't move the hand in the next.
        /// </summary>
        private CoroutineWrapper showHandAfterTooltip;
        private CoroutineWrapper pointAtPackSlot;
        private CoroutineWrapper showHandAfterUpgrade;

        private HomeScene HomeScene;

        /// <summary>
        /// This is set on the first matching OnCardUpgraded and never cleared here, so the coin
        /// deduction and progress update run once per instance.
        /// </summary>
        private bool animationStarted;

        public TutorialStep1(TutorialScript tutorial, Action onComplete) : base(tutorial, onComplete) {
            showHandAfterTooltip = new CoroutineWrapper(unityServices);
            pointAtPackSlot = new CoroutineWrapper(unityServices);
            showHandAfterUpgrade = new CoroutineWrapper(unityServices);
        }

        /// <summary>
        /// Each of the nine listed powerups is rewritten with a quantity built from false and
        /// zeros, and all three selected powerup slots are cleared. AssistRemoveOne is then
        /// rewritten with true, and the switch adds the per-state data. ShowPackRewards,
        /// SelectNickname and Done get only this reset.
        /// </summary>
        public override void OnActivated(int state) {
            tutorial.CurrentProgress = 1;
            gameModel.Profile.UpdateName("PLAYER");
            List<PowerupId> powerupIds = new List<PowerupId> {
                PowerupId.AssistRemoveOne, PowerupId.AssistRemoveTwo, PowerupId.AssistSecondChance,
                PowerupId.AttackFreeze, PowerupId.AttackBlackout, PowerupId.AttackTimewarp,
                PowerupId.DefenseShield, PowerupId.DefenseDuplicate, PowerupId.DefenseReflect
            };
            foreach (PowerupId pId in powerupIds) {
                gameModel.Powerups.Get(pId).Update(new PowerupQuantity(pId, false, 0, 0, 0, new SingleCurrencyPrice(0, 0)));
            }
            gameModel.SelectedPowerups[0] = null;
            gameModel.SelectedPowerups[1] = null;
            gameModel.SelectedPowerups[2] = null;
            Powerup p = gameModel.Powerups.Get(PowerupId.AssistRemoveOne);
            p.Update(new PowerupQuantity(p.Data.Id, true, 0, 0, 0, new SingleCurrencyPrice(0, 0)));

            switch (state) {
                case (int)State.PlayGame: {
                        textIdx = TEXT_TUTORIAL_START;

                        // PlayGame starts with an empty slot; OpenPack later finds it Empty and
                        // calls this method again with OpenPack to put the locked pack in.
                        gameModel.PackSlots[0] = new PackSlot(1, PackType.Empty, 0, 0, PackSlot.State.Empty, LeagueId.TutorialLeague);
                        break;
                    }
                case (int)State.OpenPack: {
                        // This is a locked common pack with UNLOCK_SECONDS as its duration and an
                        // end time of 0; OnPackSlotAdvance later replaces it with the Unlocking
                        // and then the Unlocked version.
                        gameModel.PackSlots[0] = new PackSlot(1, PackType.Common, 0, UNLOCK_SECONDS, PackSlot.State.Locked, LeagueId.TutorialLeague);
                        break;
                    }
                case (int)State.SelectPowerup: {
                        textIdx = TEXT_POWERUP_FOUND;

                        // This is the same rewrite OnClaimSlotReward does when the pack is
                        // claimed, so resuming here restores the powerup the pack gave.
                        p.Update(new PowerupQuantity(p.Data.Id, true, 0, 3, 0, new SingleCurrencyPrice(0, 0)));
                        break;
                    }
                case (int)State.UpgradeCard:
                case (int)State.GoHome: {
                        // UpgradeCard starts at the card-unlocked texts (5 and 6) and GoHome at
                        // the card-upgrade texts (7). Both reapply the reward pack's card
                        // progress, so the unlocked card is present after a restart.
                        textIdx = state == (int)State.UpgradeCard ? TEXT_CARD_UNLOCKED : TEXT_CARD_UPGRADE;

                        RewardPack rp = tutorial.GetRewardPack();
                        foreach (CardProgress cp in rp.State.Cards) {
                            gameModel.Cards.Get(cp.Id).UpdateProgress(cp);
                        }
                        break;
                    }
                default: {
                        break;
                    }
            }
        }

        /// <summary>
        /// Any state not listed, including Done, maps to Home.
        /// </summary>
        public override Scene GetTargetScene(int state) {
            switch (state) {
                case (int)State.PlayGame:
                    return Scene.Quiz;
                case (int)State.OpenPack:
                    return Scene.Home;
                case (int)State.ShowPackRewards:
                    return Scene.PackOpening;
                case (int)State.SelectPowerup:
                    return Scene.Powerups;
                case (int)State.UpgradeCard:
                    return Scene.Museum;
                case (int)State.GoHome:
                    return Scene.Home;
                case (int)State.SelectNickname:
                    return Scene.Nickname;
                default:
                    return Scene.Home;
            }
        }

        /// <summary>
        /// Only in PlayGame does the play button go straight to the Quiz scene; in every other
        /// state this handler does nothing.
        /// </summary>
        public override void OnPlayButtonPressed(Scene scene, int state) {
            if (state == (int)State.PlayGame) {
                Services.Current.SceneManager.ChangeScene(Scene.Quiz, Scene.Home);
            }
        }

        /// <summary>
        /// Any finished game, won or lost, counts as the goal here; at PlayGame that moves the step
        /// to OpenPack.
        /// </summary>
        public override void OnGameCompleted(Scene scene, int state, PlayedGameResults results) {
            OnGoalCompleted(scene, state);
        }

        /// <summary>
        /// Only a tap on slot 1 during OpenPack is handled, and only while PackSlots[0] is Locked,
        /// so taps while it is Unlocking or Unlocked do nothing. The callback first gets the
        /// Unlocking slot, then the Unlocked one after UNLOCK_SECONDS.
        /// </summary>
        public override void OnPackSlotAdvance(Scene scene, int state, int slotIndex, Action<PackSlot> callback) {
            if (state == (int)State.OpenPack && slotIndex == 1) {
                PackSlot currentPackSlot = gameModel.PackSlots[0];
                if (currentPackSlot.CurrentState == PackSlot.State.Locked) {
                    // This cancels the delayed hand from OpenPack so it can't reappear over the
                    // pack once it is unlocking.
                    pointAtPackSlot.Stop();

                    tutorial.Hand.Visible = false;

                    // The end time is in milliseconds since the Unix epoch. The cast applies to
                    // TotalSeconds before the multiply, so fractions are dropped: a server time of
                    // 1,000,000.7 s plus 5 gives 1,000,005.7, which truncates to 1,000,005 and
                    // becomes 1,000,005,000 ms.
                    long endTime = (long)(gameManager.ServerTimeNow.AddSeconds(UNLOCK_SECONDS) - Commons.UnixEpoch.Zero).TotalSeconds * 1000L;
                    PackSlot unlocking = new PackSlot(1, PackType.Common, endTime, UNLOCK_SECONDS, PackSlot.State.Unlocking, LeagueId.TutorialLeague);
                    gameModel.PackSlots[0] = unlocking;

                    // The delay is the same UNLOCK_SECONDS, so the slot turns Unlocked when the
                    // end time above arrives; the hand returns only if the player is still on the
                    // target scene.
                    unityServices.CallWithDelay(UNLOCK_SECONDS, () => {
                        PackSlot unlocked = new PackSlot(1, PackType.Common, 0, UNLOCK_SECONDS, PackSlot.State.Unlocked, LeagueId.TutorialLeague);
                        gameModel.PackSlots[0] = unlocked;
                        callback(unlocked);

                        if (IsTargetScene) {
                            tutorial.Hand.PointAt(tutorial.PackSlotTransform);
                            tutorial.Hand.Visible = true;
                        }
                    });
                    // This runs immediately, before the delayed action fires, so the caller gets
                    // the Unlocking slot first.
                    callback(unlocking);
                }
            }
        }

        /// <summary>
        /// The pack's powerup is granted by rewriting AssistRemoveOne with a 3 in its quantity, and
        /// the claim then counts as the goal; during OpenPack that moves the step to
        /// ShowPackRewards.
        /// </summary>
        public override void OnClaimSlotReward(Scene scene, int state, int slotIndex) {
            Powerup p = gameModel.Powerups.Get(PowerupId.AssistRemoveOne);
            p.Update(new PowerupQuantity(p.Data.Id, true, 0, 3, 0, new SingleCurrencyPrice(0, 0)));

            OnGoalCompleted(scene, state);
        }

        /// <summary>
        /// OpenPack's move to ShowPackRewards is not persisted, so after a restart the step resumes
        /// at OpenPack. States with no case here (SelectPowerup, SelectNickname, Done) are ignored.
        /// </summary>
        protected override void OnGoalCompleted(Scene scene, int state) {
            switch (state) {
                case (int)State.PlayGame: {
                        // The states OnActivated can resume (OpenPack, UpgradeCard, GoHome) are
                        // saved, so a restart resumes there instead of replaying the step.
                        tutorial.UpdateState((int)State.OpenPack, persist: true);
                        break;
                    }
                case (int)State.OpenPack: {
                        tutorial.UpdateState((int)State.ShowPackRewards, false);
                        break;
                    }
                case (int)State.ShowPackRewards: {
                        // Pointing textIdx at the card-unlocked texts lets OnAnotherSceneInternal
                        // play them when the player reaches Home during UpgradeCard.
                        textIdx = TEXT_CARD_UNLOCKED;
                        tutorial.UpdateState((int)State.UpgradeCard, persist: true);
                        break;
                    }
                case (int)State.UpgradeCard: {
                        tutorial.UpdateState((int)State.GoHome, persist: true);
                        break;
                    }
                // GoHome is the last state of this step, so it hands control back through
                // onComplete instead of moving to another state.
                case (int)State.GoHome: {
                        onComplete();
                        break;
                    }
            }
        }

        /// <summary>
        /// This repeats the museum hand setup that OnTargetSceneInternal does for UpgradeCard, this
        /// time when the museum scene reports it is ready.
        /// </summary>
        public override void OnMuseumSceneReady(Scene scene, int state) {
            if (state == (int)State.UpgradeCard) {
                UpgradeCard();
            }
        }

        /// <summary>
        /// This runs only for the target card during UpgradeCard. The card-upgrade texts (7 and 8)
        /// play only on the first entry, while textIdx is still 7. Every entry then aims the museum
        /// hand at the upgrade button, though ShowCardPreUpgradeText keeps that hand hidden until
        /// its last tap.
        /// </summary>
        public override void OnCardViewEnter(Scene scene, int state, Card card) {
            if (state == (int)State.UpgradeCard && card.Id == TutorialScript.TARGET_CARD) {
                if (textIdx == TEXT_CARD_UPGRADE) {
                    ShowCardPreUpgradeText();
                }
                tutorial.MuseumManager.TutorialHand.PointAt(tutorial.MuseumManager.UpgradeButtonTransform);
            }
        }

        /// <summary>
        /// Leaving the target card during UpgradeCard points the museum hand back at the card.
        /// During GoHome, leaving cancels the delayed hand from OnCardUpgraded and points the main
        /// hand at the home button at once.
        /// </summary>
        public override void OnCardViewExit(Scene scene, int state, Card card) {
            if (state == (int)State.UpgradeCard && card.Id == TutorialScript.TARGET_CARD) {
                tutorial.MuseumManager.TutorialHand.PointAt(tutorial.MuseumManager.TargetCardTransform);
            } else if (state == (int)State.GoHome) {
                showHandAfterUpgrade.Stop();
                tutorial.Hand.Visible = true;
                tutorial.Hand.PointAt(tutorial.HomeButtonTransform);
            }
        }

        /// <summary>
        /// OnGoalCompleted moves the state to GoHome first. Then both hands are hidden, 1000 coins
        /// are taken from the model's balance and the card gets a fixed progress value. The main
        /// hand becomes visible again after 10 seconds unless OnCardViewExit or a scene change
        /// stops the delay first.
        /// </summary>
        public override void OnCardUpgraded(Scene scene, int state, Card card) {
            if (!animationStarted && state == (int)State.UpgradeCard && card.Id == TutorialScript.TARGET_CARD) {
                animationStarted = true;

                tutorial.MuseumManager.TutorialHand.Visible = false;

                OnGoalCompleted(scene, state);

                tutorial.Hand.Visible = false;

                gameModel.UpdateCurrency(new Currency(gameModel.Currency.Coins - 1000, gameModel.Currency.Gems));
                card.UpdateProgress(new CardProgress(card.Id, 0, 4, 2, 1, false, 2000, 0));

                showHandAfterUpgrade.Wrap(unityServices.CallWithDelay(10, () => {
                    showHandAfterUpgrade.Stop();

                    tutorial.Hand.Visible = true;
                }));
            }
        }

        /// <summary>
        /// This restarts the tap-to-continue prompt on the pack opening scene with the same
        /// arguments OnSceneChangingInternal uses when entering it.
        /// </summary>
        public override void OnPackOpened(Scene scene, int state) {
            if (scene == Scene.PackOpening) {
                HideTapToContinue();

                ShowTapToContinue(Scene.PackOpening, 0.5f, tutorial.PackOpeningTransform);
            }
        }

        /// <summary>
        /// Every overlay tap goes to the current chain; with no chain set, taps do nothing.
        /// </summary>
        public override void OnOverlayPressed(Scene scene, int state) {
            if (tapChain != null) {
                tapChain.Call();
            }
        }

        /// <summary>
        /// Both pending hand delays are cancelled before the scene changes. The tap-to-continue
        /// prompt is then started on Results and PackOpening, each with its own numeric argument
        /// and anchor transform.
        /// </summary>
        protected override void OnSceneChangingInternal(Scene oldScene, Scene newScene, int state) {
            showHandAfterTooltip.Stop();
            pointAtPackSlot.Stop();

            if (newScene == Scene.Results) {
                ShowTapToContinue(Scene.Results, 5, tutorial.ContinueTransform);
            } else if (newScene == Scene.PackOpening) {
                ShowTapToContinue(Scene.PackOpening, 0.5f, tutorial.PackOpeningTransform);
            }
        }

        protected override void OnTargetSceneInternal(Scene scene, int state) {
            switch (state) {
                case (int)State.PlayGame: {
                        PlayFirstGame();
                        break;
                    }
                case (int)State.OpenPack: {
                        OpenPack();
                        break;
                    }
                // ShowPackRewards ends as soon as the pack opening scene is reached, moving the
                // step to UpgradeCard; any other scene leaves it waiting.
                case (int)State.ShowPackRewards: {
                        if (scene == Scene.PackOpening) {
                            OnGoalCompleted(scene, state);
                        }
                        break;
                    }
                case (int)State.UpgradeCard: {
                        UpgradeCard();
                        break;
                    }
                // GoHome shows the next-quiz text and finishes the step on the tap that closes it.
                case (int)State.GoHome: {
                        ShowNextQuizText(() => {
                            OnGoalCompleted(scene, state);
                        });
                        break;
                    }
                default: {
                        break;
                    }
            }
        }

        /// <summary>
        /// The post-upgrade hand delay is cancelled, then the bottom overlay is set by scene,
        /// tutorial.Step and state. Shop and Leaderboards always show it. Powerups shows it in step
        /// 0, and in step 1 outside SelectPowerup and GoHome. Museum shows it in step 0 outside
        /// UpgradeCard and GoHome. Every other scene hides it.
        /// </summary>
        protected override void OnAnotherSceneInternal(Scene scene, int state) {
            showHandAfterUpgrade.Stop();

            switch (scene) {
                case Scene.Powerups: {
                        if (tutorial.Step == 0 || (tutorial.Step == 1 && state != (int)State.SelectPowerup && state != (int)State.GoHome)) {
                            tutorial.ShowBottomOverlay();
                        } else {
                            tutorial.HideBottomOverlay();
                        }
                        break;
                    }
                case Scene.Museum: {
                        if (tutorial.Step == 0 && state != (int)State.UpgradeCard && state != (int)State.GoHome) {
                            tutorial.ShowBottomOverlay();
                        } else {
                            tutorial.HideBottomOverlay();
                        }
                        break;
                    }
                case Scene.Shop: {
                        tutorial.ShowBottomOverlay();
                        break;
                    }
                case Scene.Leaderboards: {
                        tutorial.ShowBottomOverlay();
                        break;
                    }
                default: {
                        tutorial.HideBottomOverlay();
                        break;
                    }
            }

            // The card-unlocked texts play on Home only while textIdx is still at their start, so
            // they play once.
            if (scene == Scene.Home && state == (int)State.UpgradeCard && textIdx == TEXT_CARD_UNLOCKED) {
                ShowCardUpgradeText();
            }
        }

        /// <summary>
        /// Text 9 is shown with a one-link chain: the first tap hides the speech and runs
        /// onComplete.
        /// </summary>
        private void ShowNextQuizText(Action onComplete) {
            tutorial.ShowTopOverlay();
            tutorial.MentorSpeech.Visible = true;

            textIdx = TEXT_NEXT_QUIZ;
            ShowNextText();

            tapChain = new CallChain(() => {
                tutorial.HideTopOverlay();
                tutorial.MentorSpeech.Visible = false;

                onComplete();
            });
        }

        /// <summary>
        /// This starts at the current textIdx, which OnCardViewEnter has checked is 7, with the
        /// museum hand hidden. The first tap shows text 8; the second hides the speech and brings
        /// the museum hand back.
        /// </summary>
        private void ShowCardPreUpgradeText() {
            tutorial.MuseumManager.TutorialHand.Visible = false;

            tutorial.ShowTopOverlay();
            tutorial.MentorSpeech.Visible = true;

            ShowNextText();

            tapChain = new CallChain(() => {
                ShowNextText();
            });
            tapChain.Then(() => {
                tutorial.HideTopOverlay();
                tutorial.MentorSpeech.Visible = false;

                tutorial.MuseumManager.TutorialHand.Visible = true;
            });
        }

        /// <summary>
        /// This uses the same two-tap pattern for the card-unlocked texts from the current textIdx
        /// (5). The first tap shows 6; the second hides the speech and shows the main hand again.
        /// </summary>
        private void ShowCardUpgradeText() {
            tutorial.Hand.Visible = false;
            tutorial.ShowTopOverlay();
            tutorial.MentorSpeech.Visible = true;

            ShowNextText();

            tapChain = new CallChain(() => {
                ShowNextText();
            });
            tapChain.Then(() => {
                tutorial.HideTopOverlay();
                tutorial.MentorSpeech.Visible = false;
                tutorial.Hand.Visible = true;
            });
        }

        /// <summary>
        /// The filter mode button is hidden and the museum's own hand is aimed at the target card,
        /// replacing the main hand, which is hidden.
        /// </summary>
        private void UpgradeCard() {
            MuseumScript museumManager = tutorial.MuseumManager;
            museumManager.FilterModeButton.SetActive(false);
            museumManager.TutorialHand.PointAt(tutorial.MuseumManager.TargetCardTransform);
            museumManager.TutorialHand.Visible = true;
            tutorial.Hand.Visible = false;
        }

        /// <summary>
        /// ShowNextText shows mentorSpeech[textIdx] in the current display language and advances
        /// the cursor. Once textIdx reaches the array length (17), calls do nothing, so extra taps
        /// can't index past the end.
        /// </summary>
        protected void ShowNextText() {
            if (textIdx < mentorSpeech.Length) {
                tutorial.MentorSpeech.SetText(mentorSpeech[textIdx].Get(lm.DisplayLanguage));
                textIdx++;
            }
        }

        /// <summary>
        /// This shared game setup hides the opponent avatar and the timer, sets the first powerup
        /// button's amount to 3, and starts the tutorial game only if the quiz manager has one.
        /// TutorialStep3 turns the avatar and timer back on afterwards.
        /// </summary>
        protected void PlayGame() {
            QuizManager quizManager = tutorial.QuizManager;

            quizManager.OpponentAvatar.gameObject.SetActive(false);
            quizManager.Timer.gameObject.SetActive(false);
            quizManager.PowerupButton0.SetAmount(3);
            TutorialGameProtocolManager tutorialManager = quizManager.TutorialGame;
            if (tutorialManager != null) {
                tutorialManager.StartGame();
            }
        }

        /// <summary>
        /// The intro texts 0 to 3 are layered over the first game: text 0 at once, then one more
        /// per tap for three taps, and the fourth tap hides the overlay and the speech.
        /// </summary>
        private void PlayFirstGame() {
            PlayGame();
            QuizManager quizManager = tutorial.QuizManager;

            tutorial.ShowBottomOverlay();
            tutorial.MentorSpeech.Visible = true;

            textIdx = TEXT_TUTORIAL_START;
            ShowNextText();
            tapChain = new CallChain(() => {
                ShowNextText();
            });
            tapChain.Then(() => {
                ShowNextText();
            }).Then(() => {
                ShowNextText();
            }).Then(() => {
                tutorial.HideBottomOverlay();
                tutorial.MentorSpeech.Visible = false;
            });
        }

        /// <summary>
        /// When PackSlot1 is still Empty, OnActivated is run again with OpenPack to create the
        /// locked pack; that call also repeats its powerup reset.
        /// </summary>
        protected void OpenPack() {
            HomeScene homeScene = tutorial.HomeScene;

            if (gameModel.PackSlot1.CurrentState == PackSlot.State.Empty) {
                OnActivated((int)State.OpenPack);
                waitForAnimation = true;
            }
            PackSlot.State state = gameModel.PackSlot1.CurrentState;
            // tutorial.Step is compared with State.PlayGame, which is 0. When it matches and the
            // pack is Locked, the mentor bubble shows the unlock-pack text (4), and textIdx moves
            // to 5, the start of the card-unlocked texts.
            if (tutorial.Step == (int)State.PlayGame && state == PackSlot.State.Locked) {
                textIdx = TEXT_CARD_UNLOCKED;
                homeScene.MentorBubble.SetActive(true);
                homeScene.MentorBubbleText.text = mentorSpeech[TEXT_UNLOCK_PACK].Get(lm.DisplayLanguage);
            }
            // A freshly created pack gets the hand after 1.5 seconds, and a Locked or Unlocked
            // pack found on a later visit gets it at once. An Unlocking pack gets no hand here,
            // because OnPackSlotAdvance shows it when unlocking ends.
            if (state == PackSlot.State.Locked && waitForAnimation) {
                waitForAnimation = false;

                pointAtPackSlot.Wrap(unityServices.CallWithDelay(1.5f, () => {
                    tutorial.Hand.PointAt(tutorial.PackSlotTransform);
                    tutorial.Hand.Visible = true;
                }));
            } else if (state == PackSlot.State.Locked || state == PackSlot.State.Unlocked) {
                tutorial.Hand.PointAt(tutorial.PackSlotTransform);
                tutorial.Hand.Visible = true;
            }
        }

        /// <summary>
        /// The mentor texts are kept in order and indexed by the TEXT_ constants (0 to 16); each
        /// entry is read through Get with the current display language.
        /// </summary>
        private static readonly LS[] mentorSpeech = new LS[] {
            new LS("Hi, welcome to Kingsmere United Quiz Rivals, an official KMU game!",
                "[Hi, welcome to Kingsmere United Quiz Rivals, an official KMU game!]"),
            new LS("Let’s start a short tutorial!",
                "[Let’s start a short tutorial!]"),
            new LS("We’ll test your knowledge as you learn about the club’s history and legends.",
                "[We’ll test your knowledge as you learn about the club’s history and legends.]"),
            new LS("You will be competing to win prizes and prestige as the club’s most knowledgeable fan!",
                "[You will be competing to win prizes and prestige as the club’s most knowledgeable fan!]"),
            new LS("Tap to unlock the pack. When time runs down tap to collect your rewards.",
                "[Tap to unlock the pack. When time runs down tap to collect your rewards.]"),
            new LS("Great, you’ve unlocked a new card! These cards provide topics from which quiz questions are asked.",
                "[Great, you’ve unlocked a new card! These cards provide topics from which quiz questions are asked.]"),
            new LS("Let’s take a closer look at the card to prepare for the next challenge.",
                "[Let’s take a closer look at the card to prepare for the next challenge.]"),
            new LS("Here, you will find valuable information on the topic of legendary player John Barnes.",
                "[Here, you will find valuable information on the topic of legendary player John Barnes.]"),
            new LS("To reveal more information on the card’s topic, you’ll need to earn coins to upgrade it.",
                "[To reveal more information on the card’s topic, you’ll need to earn coins to upgrade it.]"),
            new LS("Now we are ready to take part in a quiz based on our card’s topic.",
                "[Now we are ready to take part in a quiz based on our card’s topic.]"),
            new LS("Nice, you found a power-up in the pack.",
                "[Nice, you found a power-up in the pack.]"),
            new LS("Power-ups help you win games. Let’s see what this one does!",
                "[Power-ups help you win games. Let’s see what this one does!]"),
            new LS("Now you are ready to challenge me in a quiz game.",
                "[Now you are ready to challenge me in a quiz game.]"),
            new LS("Be quick as we are both up against the clock.",
                "[Be quick as we are both up against the clock.]"),
            new LS("You have to win to complete the tutorial. Good luck!",
                "[You have to win to complete the tutorial. Good luck!]"),
            new LS("Great job, you’ve mastered the tutorial! You’re now ready for the real challenge.",
                "[Great job, you’ve mastered the tutorial! You’re now ready for the real challenge.]"),
            new LS("Gain trophies to climb the leaderboards, unlock more cards and take on rivals to become the ultimate KMU Quiz champion. Good luck!",
                "[Gain trophies to climb the leaderboards, unlock more cards and take on rivals to become the ultimate KMU Quiz champion. Good luck!]")
        };
    }
}
