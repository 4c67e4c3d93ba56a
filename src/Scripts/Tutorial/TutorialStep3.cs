/*
 * The third tutorial step covers the full match against the mentor, with timer and opponent avatar
 * shown, and then nickname selection. A won game moves PlayGame to SelectNickname, and choosing a
 * nickname plays the closing texts and then persists Done. OnGoalCompleted is empty, so the goal
 * transitions inherited from the earlier steps change no state here. OnActivated sets up the one
 * powerup the match uses and, when entered at Done, finishes at once.
 */
using System;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using UnityEngine;

namespace Scripts.Tutorial {
    public class TutorialStep3 : TutorialStep2 {
        private const string TAG = "Tutorial Step 3";

        private readonly GameModel gameModel = Services.Current.GameModel;

        public TutorialStep3(TutorialScript tutorial, Action onComplete) : base(tutorial, onComplete) {
        }

        /// <summary>
        /// The whole base chain runs first; its text index is then overridden with the match texts
        /// (12), and AssistRemoveOne is selected in slot 0 with a 3 in its quantity.
        /// </summary>
        public override void OnActivated(int state) {
            base.OnActivated(state);

            textIdx = TEXT_MENTOR_MATCH;

            gameModel.SelectedPowerups[0] = gameModel.Powerups.Get(PowerupId.AssistRemoveOne);
            gameModel.SelectedPowerups[1] = null;
            gameModel.SelectedPowerups[2] = null;

            Powerup p = gameModel.Powerups.Get(PowerupId.AssistRemoveOne);
            p.Update(new PowerupQuantity(p.Data.Id, true, 0, 3, 0, new SingleCurrencyPrice(0, 0)));

            // Entering at Done writes the post-tutorial locked pack, passing 28800 where Step 1
            // passes UNLOCK_SECONDS, and completes immediately.
            if (state == (int)State.Done) {
                gameModel.PackSlots[0] = new PackSlot(1, PackType.Common, 0, 28800, PackSlot.State.Locked, LeagueId.TutorialLeague);
                tutorial.CurrentProgress = 3;
                onComplete();
            } else {
                tutorial.CurrentProgress = 2;
            }
        }

        public override void OnGameCompleted(Scene scene, int state, PlayedGameResults results) {
            // A loss leaves the state at PlayGame, so the match must be replayed until it is won.
            // The win is saved: a restart goes on to the nickname (TutorialScript.OnEnable).
            if (state == (int)State.PlayGame && results.Outcome == GameOutcome.Won) {
                tutorial.UpdateState((int)State.SelectNickname, persist: true);
            }
        }

        /// <summary>
        /// The same locked pack as in Done is written, then texts 15 and 16 play. The second tap
        /// hides the speech, persists Done and ends the step.
        /// </summary>
        public override void OnNicknameSelected(Scene scene, int state) {
            tutorial.CurrentProgress = 3;
            gameModel.PackSlots[0] = new PackSlot(1, PackType.Common, 0, 28800, PackSlot.State.Locked, LeagueId.TutorialLeague);

            tutorial.ShowTopOverlay();
            tutorial.MentorSpeech.Visible = true;

            textIdx = TEXT_TUTORIAL_COMPLETE;
            ShowNextText();

            tapChain = new CallChain(() => {
                ShowNextText();
            });
            tapChain.Then(() => {
                tutorial.HideTopOverlay();
                tutorial.MentorSpeech.Visible = false;

                tutorial.UpdateState((int)State.Done, persist: true);
                onComplete();
            });
        }

        /// <summary>
        /// Because this is empty, inherited handlers that call it, such as OnClaimSlotReward and
        /// OnPowerupSelected, change no state in this step; OnClaimSlotReward still rewrites the
        /// powerup.
        /// </summary>
        protected override void OnGoalCompleted(Scene scene, int state) {
        }

        protected override void OnTargetSceneInternal(Scene scene, int state) {
            switch (state) {
                case (int)State.PlayGame: {
                        PlayGame();

                        // PlayGame hides these two, and this match shows them again.
                        tutorial.QuizManager.Timer.gameObject.SetActive(true);
                        tutorial.QuizManager.OpponentAvatar.gameObject.SetActive(true);
                        break;
                    }
                case (int)State.SelectNickname: {
                        break;
                    }
                case (int)State.Done: {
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

            // The match texts 12 to 14 play once on Home before the match: 12 at once, then 13 and
            // 14 on the next taps, and the third tap restores the hand.
            if (scene == Scene.Home && state == (int)State.PlayGame && textIdx == TEXT_MENTOR_MATCH) {
                ShowTexts();
            }
        }

        private void ShowTexts() {
            tutorial.Hand.Visible = false;
            tutorial.ShowTopOverlay();
            tutorial.MentorSpeech.Visible = true;

            ShowNextText();

            tapChain = new CallChain(ShowNextText);
            tapChain.Then(ShowNextText).Then(() => {
                tutorial.HideTopOverlay();
                tutorial.MentorSpeech.Visible = false;
                tutorial.Hand.Visible = true;
            });
        }
    }
}
