/*
 * The second tutorial step reuses TutorialStep1's handlers but sends the pack path to the powerup
 * screen: PlayGame, OpenPack, ShowPackRewards, then SelectPowerup, where choosing AssistRemoveOne
 * ends the step. Inherited handlers such as OnGameCompleted and OnClaimSlotReward call the virtual
 * OnGoalCompleted, so they follow this class's transitions. The first game runs without the intro
 * texts, and the powerup texts (10 and 11) play on Home behind the same textIdx guard the base
 * uses.
 */
using System;
using Commons.Unity;
using Game.Model;
using Game.Model.Shared;
using Game.Services;
using UnityEngine;

namespace Scripts.Tutorial {
    public class TutorialStep2 : TutorialStep1 {
        private const string TAG = "Tutorial Step 2";

        private const int unlockSeconds = 10;

        private readonly GameModel gameModel = Services.Current.GameModel;
        private readonly UnityServices unityServices = Services.Current.UnityServices;

        public TutorialStep2(TutorialScript tutorial, Action onComplete) : base(tutorial, onComplete) {
        }

        /// <summary>
        /// The base reset runs first; progress is then set to 1 only for PlayGame and to 2
        /// otherwise. The SelectPowerup case repeats the text index the base already sets.
        /// </summary>
        public override void OnActivated(int state) {
            base.OnActivated(state);
            tutorial.CurrentProgress = state == (int)State.PlayGame ? 1 : 2;
            switch (state) {
                case (int)State.SelectPowerup: {
                        textIdx = TEXT_POWERUP_FOUND;
                        break;
                    }
                default: {
                        break;
                    }
            }
        }

        /// <summary>
        /// Only picking AssistRemoveOne during SelectPowerup completes the goal; any other pick is
        /// ignored.
        /// </summary>
        public override void OnPowerupSelected(Scene scene, int state, PowerupId powerupId) {
            if (state == (int)State.SelectPowerup && powerupId == PowerupId.AssistRemoveOne) {
                OnGoalCompleted(scene, state);
            }
        }

        /// <summary>
        /// The transitions match the base up to ShowPackRewards, which here leads to SelectPowerup
        /// with textIdx at the powerup texts.
        /// </summary>
        protected override void OnGoalCompleted(Scene scene, int state) {
            switch (state) {
                case (int)State.PlayGame: {
                        tutorial.CurrentProgress = 2;
                        tutorial.UpdateState((int)State.OpenPack, persist: true);
                        break;
                    }
                case (int)State.OpenPack: {
                        tutorial.UpdateState((int)State.ShowPackRewards, false);
                        break;
                    }
                case (int)State.ShowPackRewards: {
                        textIdx = TEXT_POWERUP_FOUND;
                        tutorial.UpdateState((int)State.SelectPowerup, persist: true);
                        break;
                    }
                // AssistRemoveOne goes into the first selected slot and the other two are cleared.
                // Vertical scrolling, which OnTargetSceneInternal turned off, is restored before
                // the step ends.
                case (int)State.SelectPowerup: {
                        gameModel.SelectedPowerups[0] = gameModel.Powerups.Get(PowerupId.AssistRemoveOne);
                        gameModel.SelectedPowerups[1] = null;
                        gameModel.SelectedPowerups[2] = null;

                        if (tutorial.PowerupsManager != null) {
                            tutorial.PowerupsManager.ScrollRect.vertical = true;
                        }

                        onComplete();
                        break;
                    }
            }
        }

        protected override void OnTargetSceneInternal(Scene scene, int state) {
            switch (state) {
                case (int)State.PlayGame: {
                        PlayGame();
                        break;
                    }
                // The hand points at the help powerup, and vertical scrolling stays off until the
                // SelectPowerup goal turns it back on.
                case (int)State.SelectPowerup: {
                        tutorial.Hand.PointAt(tutorial.HelpPowerupTransform);
                        tutorial.Hand.Visible = true;
                        tutorial.PowerupsManager.ScrollRect.vertical = false;
                        break;
                    }
                default: {
                        base.OnTargetSceneInternal(scene, state);
                        break;
                    }
            }
        }

        protected override void OnAnotherSceneInternal(Scene scene, int state) {
            base.OnAnotherSceneInternal(scene, state);

            // ShowPowerupText advances textIdx past 10, so later Home visits skip it.
            if (scene == Scene.Home && state == (int)State.SelectPowerup && textIdx == TEXT_POWERUP_FOUND) {
                ShowPowerupText();
            }
        }

        /// <summary>
        /// Text 10 is shown with the hand hidden; one tap shows 11, and the next closes the speech
        /// and shows the hand.
        /// </summary>
        private void ShowPowerupText() {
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
    }
}
