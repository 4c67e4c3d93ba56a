/*
 * Colors one indicator per quiz round by its state and makes the current round's indicator pulse.
 * Init must run first: it sets the first totalRounds indicators to the disabled color and hides
 * any indicators beyond that count. ChangeState then recolors a single indicator, first killing
 * any tween already on it, and starts an endless fade loop only for the Current state.
 */
using DG.Tweening;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Quiz {
    public class QuizProgressBar : MonoBehaviour {
        [Header("State Colors")]
        public Color DisabledColor;
        public Color CurrentColor;
        public Color CorrectColor;
        public Color WrongColor;

        [Header("Prefab Bindings")]
        public Graphic[] ProgressIndicators;

        [Header("Animation")]
        public float MinOpacity = 0.7f;
        public float LoopDuration = 1f;
        public Ease LoopEase = Ease.InOutSine;

        public enum State {
            Disabled,
            Current,
            Correct,
            Wrong,
        }

        public void Init(int totalRounds) {
            for (var i = 0; i < ProgressIndicators.Length; i++) {
                if (i < totalRounds) {
                    ChangeState(i, State.Disabled);
                }
                else {
                    ProgressIndicators[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// A negative round is ignored, and round must be below ProgressIndicators.Length.
        /// </summary>
        public void ChangeState(int round, State state) {
            if (round < 0) {
                return;
            }

            // Setting a color below also resets alpha to that color's alpha, so a pulse killed
            // partway through does not leave the indicator dimmed.
            var indicator = ProgressIndicators[round];

            // stop previous 
            indicator.DOKill();

            switch (state) {
                case State.Current: {
                    indicator.color = CurrentColor;
                    break;
                }
                case State.Correct: {
                    indicator.color = CorrectColor;
                    break;
                }
                case State.Wrong: {
                    indicator.color = WrongColor;
                    break;
                }
                // Disabled and any other value fall back to DisabledColor.
                default: {
                    indicator.color = DisabledColor;
                    break;
                }
            }

            // additional animation
            if (state == State.Current) {
                // Loops forever (-1), fading between the color's alpha and MinOpacity, until the
                // next ChangeState on this index kills it.
                indicator
                    .DOFade(MinOpacity, LoopDuration)
                    .SetEase(LoopEase)
                    .SetLoops(-1, LoopType.Yoyo);
            }
        }
    }
}
