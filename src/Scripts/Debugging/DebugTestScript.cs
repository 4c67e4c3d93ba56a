/*
 * Drives a test scene for the freeze effect on four answer buttons. Start puts every button in the
 * normal state. Freeze starts the overlay and staggers the freeze-in of each button, and EndFreeze
 * stops the overlay and fades all four buttons out together. Timing and easing come from the
 * inspector fields.
 */
using DG.Tweening;
using JetBrains.Annotations;
using Scripts.Quiz;
using UnityEngine;

namespace Scripts.Debugging {
    public class DebugTestScript : MonoBehaviour {

        public AnswerButton AnswerButton1;
        public AnswerButton AnswerButton2;
        public AnswerButton AnswerButton3;
        public AnswerButton AnswerButton4;

        public FreezeEffectOverlay FreezeEffectOverlay;

        /// <summary>
        /// Gap between the freeze starts of consecutive buttons. With 0.1, the buttons start at 0,
        /// 0.1, 0.2 and 0.3 seconds.
        /// </summary>
        public float Delay = 0.1f;
        public float FadeInDuration = 0.5f;
        public float FadeOutDuration = 0.5f;
        public Ease FadeInEase = Ease.OutQuad;
        public Ease FadeOutEase = Ease.OutQuad;

        private void Start() {
            AnswerButton1.ChangeState(AnswerButton.State.Normal);
            AnswerButton2.ChangeState(AnswerButton.State.Normal);
            AnswerButton3.ChangeState(AnswerButton.State.Normal);
            AnswerButton4.ChangeState(AnswerButton.State.Normal);
        }

        [UsedImplicitly]
        public void Freeze() {
            FreezeEffectOverlay.StartFreeze();
            AnswerButton1.OnFreeze(0 * Delay, FadeInDuration, FadeInEase);
            AnswerButton2.OnFreeze(1 * Delay, FadeInDuration, FadeInEase);
            AnswerButton3.OnFreeze(2 * Delay, FadeInDuration, FadeInEase);
            AnswerButton4.OnFreeze(3 * Delay, FadeInDuration, FadeInEase);
        }

        /// <summary>
        /// Unlike Freeze, there is no stagger: all four buttons fade out with the same duration and
        /// ease.
        /// </summary>
        public void EndFreeze() {
            FreezeEffectOverlay.StopFreeze();
            AnswerButton1.OnEndFreeze(FadeOutDuration, FadeOutEase);
            AnswerButton2.OnEndFreeze(FadeOutDuration, FadeOutEase);
            AnswerButton3.OnEndFreeze(FadeOutDuration, FadeOutEase);
            AnswerButton4.OnEndFreeze(FadeOutDuration, FadeOutEase);
        }
    }
}
