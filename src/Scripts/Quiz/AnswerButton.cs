/*
 * One answer option in the quiz. It is a small state machine that maps each State to the button's
 * sprite, color, text visibility and clickability, plus an overlay image that is shown while
 * frozen. Clicks reach OnAnswerClicked only in Normal state. Freeze and blackout effects are
 * entered and left through the On... methods, and preEffectState records the state to return to
 * when an effect ends. That way a hint arriving mid-effect is shown once the effect is over.
 * ChangeState is the one place that writes state and updates the visuals.
 */
using Commons.Unity;
using Commons.Unity.UI;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Quiz {
    [ExecuteInEditMode]
    [RequireComponent(typeof(Image), typeof(Button))]
    public sealed class AnswerButton : MonoBehaviour {
        public enum State {
            Waiting,
            Normal,
            Correct,
            HintWrong,
            Wrong,
            Frozen,
            Blackout,
            Disabled
        }
        [SerializeField] private State state;
        public State CurrentState => state;
        /// <summary>
        /// Overlay drawn over the button during a freeze. Awake gives it the frozen sprite, and
        /// tweens drive its alpha.
        /// </summary>
        [SerializeField] private Image overlayImage;
        private Image image;
        private Button button;
        private Text answerText;
        public Graphic PlayerAnswerMark;
        public Graphic OpponentAnswerMark;
        // Sprites
        public Sprite DefaultSprite;
        public Color DefaultColor;
        public Sprite CorrectSprite;
        public Color CorrectColor;
        public Sprite WrongSprite;
        public Color WrongColor;
        public Sprite FrozenSprite;
        public Color FrozenColor;
        public Sprite BlackoutSprite;
        public Color BlackoutColor;
        // Callbacks
        public System.Action<AnswerButton> OnAnswerClicked;
        // Variables
        private Tween fadeInTween;
        /// <summary>
        /// State restored when a freeze or blackout ends. Waiting and Normal reset it to Normal,
        /// and applying a hint sets it to HintWrong.
        /// </summary>
        private State preEffectState = State.Normal;

        internal void Awake() {
            this.image = GetComponent<Image>();
            this.button = GetComponent<Button>();
            // GetComponentInChildren returns the first Text on this object or its children, which
            // is used as the answer label.
            this.answerText = GetComponentInChildren<Text>();
            this.overlayImage.sprite = FrozenSprite;
        }
        [UsedImplicitly]
        public void OnClick() {
            // Only a Normal button reacts to clicks, so frozen, blacked-out, hinted, answered,
            // waiting and disabled buttons ignore them.
            if (this.state == State.Normal && OnAnswerClicked != null) {
                OnAnswerClicked(this);
            }
        }
        private System.Collections.IEnumerable Delay(float delay) {
            yield return Cached.WaitForSeconds(delay);
        }

        /// <summary>
        /// Only a Normal button freezes. Running overlay tweens are killed first so that this fade,
        /// with its delay and ease, is the one left running.
        /// </summary>
        public void OnFreeze(float delay, float duration, Ease ease) {
            if (this.state == State.Normal) {
                this.ChangeState(State.Frozen);
                DOTween.Kill(this.overlayImage);
                this.overlayImage.DOFade(1f, duration).SetEase(ease).SetDelay(delay);
            }
        }
        public void OnBlackout() {
            // Blackout can cover Normal, Frozen or HintWrong. Correct, Wrong, Waiting and Disabled
            // buttons are left as they are.
            if (this.state == State.Normal || this.state == State.Frozen || this.state == State.HintWrong) {
                ChangeState(State.Blackout);
            }
        }
        public void OnEndFreeze(float duration, Ease ease) {
            if (this.state == State.Frozen) {
                // Returns to the state saved before the effect, e.g. HintWrong if a hint arrived
                // during the freeze.
                ChangeState(this.preEffectState);
                DOTween.Kill(this.overlayImage);
                this.overlayImage.DOFade(0f, duration).SetEase(ease);
            }
        }
        public void OnEndBlackout(bool isFrozen) {
            if (this.state == State.Blackout) {
                // isFrozen lets a blackout that ends while a freeze is still running fall back to
                // Frozen rather than to preEffectState.
                ChangeState(isFrozen ? State.Frozen : this.preEffectState);
            }
        }
        public void ShowPlayerMark() {
            this.PlayerAnswerMark.gameObject.SetActive(true);
        }
        public void ShowOpponentMark() {
            this.OpponentAnswerMark.gameObject.SetActive(true);
        }
        public void ChangeAnswerText(string text) {
            this.answerText.text = text;
        }
        public void ChangeToHintWrongState() {
            // During a freeze or blackout the hint is only recorded, and OnEndFreeze or
            // OnEndBlackout shows it later. Otherwise it is shown at once.
            if (this.state == State.Blackout || this.state == State.Frozen) {
                preEffectState = State.HintWrong;
            } else {
                this.ChangeState(State.HintWrong);
            }
        }
        public void ChangeState(State newState) {
            var oldState = this.state;
            this.state = newState;
            // Leaving Frozen for any other state hides the overlay at once.
            if (oldState == State.Frozen && newState != State.Frozen) {
                DOTween.Kill(this.overlayImage);
                this.overlayImage.DOFade(0f, 0f);
            }
            // Disabled keeps the current look, only undoing freeze or blackout visuals, and makes
            // the button non-interactive; the switch below is skipped.
            if (newState == State.Disabled) {
                if (oldState == State.Frozen || oldState == State.Blackout) {
                    this.image.sprite = DefaultSprite;
                    this.image.color = DefaultColor;
                    this.answerText.enabled = true;
                }
                this.button.interactable = false;
                return;
            }
            this.button.interactable = newState == State.Normal;
            this.answerText.enabled = newState != State.Blackout;
            // Coming out of Disabled finishes any running fades and restores full alpha, e.g.
            // after HintWrong had faded the image to 0.4 and the text to 0.2.
            if (oldState == State.Disabled) {
                this.image.DOComplete();
                this.answerText.DOComplete();
                this.image.DOFade(1, 0f);
                this.answerText.DOFade(1, 0f);
            }
            switch (newState) {
                // Waiting shows the default look, but unlike Normal it stays non-interactive and
                // keeps the answer marks visible.
                case State.Waiting:
                    this.preEffectState = State.Normal;
                    this.image.sprite = DefaultSprite;
                    this.image.color = DefaultColor;
                    break;
                case State.Correct:
                    this.image.sprite = CorrectSprite;
                    this.image.color = CorrectColor;
                    break;
                case State.HintWrong:
                    this.preEffectState = State.HintWrong;
                    this.image.sprite = DefaultSprite;
                    this.image.color = DefaultColor;
                    this.image.DOFade(0.4f, 0.5f); // Image is by default a little brighter. Make it generic light instead of it being a hint.
                    this.answerText.DOFade(0.2f, 0.5f); // Fade the text alpha out a bit.
                    break;
                case State.Wrong:
                    this.image.sprite = WrongSprite;
                    this.image.color = WrongColor;
                    break;
                case State.Frozen:
                    DOTween.Kill(this.overlayImage);
                    this.overlayImage.DOFade(1f, 0f);
                    break;
                case State.Blackout:
                    this.image.sprite = BlackoutSprite;
                    this.image.color = BlackoutColor;
                    break;
				// Normal lands here; it resets the look to default and hides both answer marks.
				default:
					this.preEffectState = State.Normal;
					this.image.sprite = DefaultSprite;
					this.image.color = DefaultColor;
					this.PlayerAnswerMark.gameObject.SetActive(false);
					this.OpponentAnswerMark.gameObject.SetActive(false);
                    break;
            }
        }
    }
}
