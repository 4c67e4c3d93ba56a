/*
 * Displays one pack slot and moves it through the Uninitialized, Empty, Locked, Unlocking and
 * Unlocked states. SetPack copies in a shared PackSlot model, maps its state to the local State
 * and computes the unlock price. ChangeState then sets which texts and backgrounds are visible and
 * passes the state to the Animator as an int. While the slot is Unlocking, each UpdateTick
 * recounts the seconds left against server time, refreshes the timer text and price, and reports
 * them through OnTimerUpdated; at zero it starts a Retry that asks the SlotManager to advance the
 * slot. RegisterSlotManager must run before any tap or before the countdown reaches zero, and
 * StartAnimations must run after the slot has its first state.
 */
using System;
using Commons;
using Commons.Unity;
using DG.Tweening;
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using JetBrains.Annotations;
using Scripts.Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    [ExecuteInEditMode]
    public class PackSlot : MonoBehaviour
    {
        public enum State
        {
            Uninitialized,
            Empty,
            Locked,
            Unlocking,
            Unlocked
        }

        /// <summary>
        /// Localized hour, minute and second suffixes, read once when the component instance is
        /// constructed.
        /// </summary>
        private readonly string H = LocalizedString.H.Get();
        private readonly string M = LocalizedString.M.Get();
        private readonly string S = LocalizedString.S.Get();

        private readonly GameModel gameModel = Services.Current.GameModel;
        private readonly GameManager gameManager = Services.Current.GameManager;

        [Header("Prefab Bindings")]
        public Image DefaultBackground;
        public Image EffectBackground;
        public Image TapToUnlockImage;
        public Text TapToUnlockText;
        public Text TimerText;
        public Text CollectText;
        public Image Pack;
        public Text PackText;
        public Text LeagueText;
        public Text DurationText;
        public Text AmountText;
        public Image CurrencyIcon;
        [SerializeField] private State state;

        [Header("Sprites")]
        public Sprite EmptySlotIcon;
        public Sprite UnlockingBackground;
        public Sprite UnlockedBackground;
        [SerializeField] private Animator Animator;

        private SlotManager slotManager;

        /// <summary>
        /// Stays at MaxValue until SetPack sets the real unlock moment.
        /// </summary>
        private DateTime UnlockTime = DateTime.MaxValue;

        private int price;
        /// <summary>
        /// The last whole-second count shown; UpdateTimer rewrites the texts and raises
        /// OnTimerUpdated only when this value changes.
        /// </summary>
        private int secondsLeft;
        private Retry slotUnlockRequest;
        /// <summary>
        /// Remembered so that ChangeState can re-apply the tap-to-unlock image when the slot
        /// becomes Locked.
        /// </summary>
        private bool showTapToUnlock = false;
        private Sprite packSprite;

        public int SlotIndexOneBased { get; private set; }
        /// <summary>
        /// For example, a slot registered as 1 has zero-based index 0.
        /// </summary>
        public int SlotIndexZeroBased { get { return SlotIndexOneBased - 1; } }
        public Game.Model.Shared.PackSlot PackSlotData { get; private set; }
        public RectTransform PackRectTransform { get; private set; }

        public Action<int, string, string> OnTimerUpdated { get; set; }

        public void ShowTapToUnlock(bool show, bool animate)
        {
            // The image is shown only for Locked slots; the pop-in scale tween plays only when
            // show goes from false to true with animate set.
            TapToUnlockImage.gameObject.SetActive(state == State.Locked && show);
            if(showTapToUnlock == false && show && animate)
            {
                TapToUnlockImage.rectTransform.localScale = (new Vector3(0f, 0f, 0f));
                TapToUnlockImage.rectTransform.DOScale(1f, 0.4f).SetEase(Ease.OutQuad);
            }
            showTapToUnlock = show;
        }

        private void Awake()
        {
            Animator.enabled = false; // To ensure The PackSlot are initialized to their propper states, the animators are disabled at start.
            PackRectTransform = Pack.rectTransform;
            CollectText.text = LocalizedString.COLLECT.Get();
            PackText.text = LocalizedString.PACK_SLOT.Get();
            TimerText.text = string.Empty;
            ChangeState(State.Uninitialized);
        }

        private void OnEnable()
        {
            // Re-applies the stored state each time the object is enabled, so the Animator matches
            // state after the object is reactivated.
            Animator.SetInteger("State", (int)state);
        }

        public State GetState()
        {
            return state;
        }

        public void RegisterSlotManager(int slotIndex, SlotManager slotManager)
        {
            SlotIndexOneBased = slotIndex;
            this.slotManager = slotManager;
        }

        public void SetPack(Game.Model.Shared.PackSlot packSlot, bool setLook = false)
        {
            PackSlotData = packSlot;

            LeagueText.text = string.Format(LocalizedString.LEAGUE_X.Get(), ((int)packSlot.League));
            // Locked slots show the full unlock duration here; the countdown text starts empty.
            DurationText.text = FormatTimerText(packSlot.TotalUnlockSeconds);
            TimerText.text = string.Empty;
            UnlockTime = UnixEpoch.ToDateTimeFromMilliseconds(packSlot.UnlockTime);
            packSprite = packSlot.PackType.GetSprite();
            // Cost rounds both the minutes and the final amount up. For example, at 60 per hour
            // and 3601 s it is ceil(60 × ceil(60.02) / 60) = 61.
            int unlockPrice = (int)Math.Ceiling(gameModel.UnlockCostPerHour * Math.Ceiling(packSlot.TotalUnlockSeconds / 60.0) / 60);
            AmountText.text = unlockPrice.ToString();
            price = unlockPrice;

            switch (packSlot.CurrentState)
            {
                case Game.Model.Shared.PackSlot.State.Locked:
                    ChangeState(State.Locked);
                    break;
                case Game.Model.Shared.PackSlot.State.Unlocking:
                    ChangeState(State.Unlocking);
                    break;
                case Game.Model.Shared.PackSlot.State.Unlocked:
                    // For Unlocked slots only, setLook moves the league text and the pack to fixed
                    // insets and enlarges the pack.
                    if (setLook)
                    {
                        LeagueText.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 15, LeagueText.rectTransform.rect.height);
                        Pack.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 75, Pack.rectTransform.rect.height);
                        Pack.rectTransform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                    }
                    ChangeState(State.Unlocked);
                    break;
                case Game.Model.Shared.PackSlot.State.Empty:
                default:
                    ChangeState(State.Empty);
                    break;
            }
        }

        public void AnimateAsNew(Action onComplete)
        {
            var pack = Pack.rectTransform;
            var originalParent = pack.parent;
            // The pack moves to the screen overlay and keeps its world position. Its anchored
            // position is read after the move, so the tween target is its own place in overlay
            // space.
            Pack.transform.SetParent(Services.Current.UnityServices.ScreenOverlay.transform, true);

            var delta = pack.anchoredPosition;
            var x = TutorialScript.Current != null ? -5 : -228; // Cherry-pick for oldest tutorial dude.
            pack.anchoredPosition = new Vector2(x, -1135);
            pack.localScale = new Vector3(1.7f, 1.7f, 1.7f);
            const float duration = 0.6f;

            const float delay = 0.5f;
            // After 0.5 s the pack travels from its start spot back to that place and shrinks from
            // 1.7× to normal scale over 0.6 s, with separate easing for x, y and scale. On
            // completion it returns to its old parent and onComplete runs, so onComplete must be
            // non-null.
            DOTween.Sequence()
                .Insert(0, pack.DOAnchorPosX(delta.x, duration).SetEase(Ease.OutCubic))
                .Insert(0, pack.DOAnchorPosY(delta.y, duration).SetEase(Ease.OutBack))
                .Insert(0, pack.DOScale(new Vector3(1, 1, 1), duration).SetEase(Ease.InBack))
                .SetDelay(delay)
                .OnComplete(() =>
                {
                    Pack.transform.SetParent(originalParent, true);
                    onComplete();
                });
        }

        public void StartAnimations()
        {
            Animator.enabled = true; // Animators re-enabled after the packs are initialized.
        }

        [UsedImplicitly]
        public void OnUserAction()
        {
            slotManager.RequestAdvanceOrUnlock(this);
        }

        /// <summary>
        /// Counts down only while the slot is Unlocking; the caller decides how often this runs.
        /// </summary>
        public void UpdateTick()
        {
            if (state == State.Unlocking)
            {
                UpdateTimer();
            }
        }

        private void ChangeState(State newState)
        {
            // For example, Locked shows the league and duration texts, the default background and,
            // if requested, the tap-to-unlock image; Unlocking shows the timer, league, price and
            // currency icon over the effect background.
            TimerText.gameObject.SetActive(newState == State.Unlocking);
            CollectText.gameObject.SetActive(newState == State.Unlocked);
            LeagueText.gameObject.SetActive(newState == State.Locked || newState == State.Unlocked || newState == State.Unlocking);
            DurationText.gameObject.SetActive(newState == State.Locked);
            AmountText.gameObject.SetActive(newState == State.Unlocking);
            CurrencyIcon.gameObject.SetActive(newState == State.Unlocking);
            bool showDefaultBackground = newState == State.Uninitialized || newState == State.Empty || newState == State.Locked;
            DefaultBackground.gameObject.SetActive(showDefaultBackground);
            EffectBackground.gameObject.SetActive(!showDefaultBackground);
            TapToUnlockImage.gameObject.SetActive(newState == State.Locked && showTapToUnlock);
            PackText.gameObject.SetActive(newState == State.Uninitialized || newState == State.Empty);
            // Uninitialized and Empty slots show the empty-slot icon; every other state shows the
            // pack sprite set by SetPack.
            if (newState == State.Uninitialized || newState == State.Empty)
            {
                Pack.sprite = EmptySlotIcon;
            }
            else
            {
                Pack.sprite = packSprite;
            }

            switch (newState)
            {
                case State.Uninitialized:
                    break;
                case State.Empty:
                    break;
                case State.Locked:
                    break;
                case State.Unlocking:
                    // state still holds the old value during this call, so the zero-seconds retry
                    // in UpdateTimer cannot start here unless the slot was already Unlocking.
                    UpdateTimer();
                    EffectBackground.sprite = UnlockingBackground;
                    break;
                case State.Unlocked:
                    // Any unlock retry that is still pending is stopped once the slot is Unlocked.
                    if (slotUnlockRequest != null)
                    {
                        slotUnlockRequest.Stop();
                        slotUnlockRequest = null;
                    }
                    EffectBackground.sprite = UnlockedBackground;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            state = newState;
            Animator.SetInteger("State", (int)newState);
        }

        private void UpdateTimer()
        {
            // Seconds left are rounded up and clamped at zero against server time: 90.2 s left
            // gives 91, and an UnlockTime in the past gives 0.
            var timeLeft = (float)(UnlockTime - gameManager.ServerTimeNow).TotalSeconds;
            var newSecondsLeft = (int)Math.Max(0, Math.Ceiling(timeLeft));

            if (newSecondsLeft != secondsLeft)
            {
                secondsLeft = newSecondsLeft;
                var newTimerText = FormatTimerText(secondsLeft);
                TimerText.text = newTimerText;
                // The price uses the same rounding as in SetPack; for example, at 60 per hour, 91
                // s gives ceil(60 × 2 / 60) = 2.
                var newPrice = (int)Math.Ceiling(gameModel.UnlockCostPerHour * Math.Ceiling(secondsLeft / 60.0) / 60);
                if (newPrice != price)
                {
                    price = newPrice;
                    var priceText = newPrice.ToString();
                    AmountText.text = priceText;
                    // Raised on every whole-second change, carrying either the new price text or
                    // the unchanged price.
                    if (OnTimerUpdated != null)
                    {
                        OnTimerUpdated.Invoke(newSecondsLeft, newTimerText, priceText);
                    }
                }
                else if(OnTimerUpdated != null)
                {
                    OnTimerUpdated.Invoke(newSecondsLeft, newTimerText, price.ToString());
                }
            }

            // At zero a single Retry is created. While slotUnlockRequest holds it, later ticks do
            // not create another, and ChangeState(Unlocked) stops it.
            if (secondsLeft == 0 && state == State.Unlocking && slotUnlockRequest == null)
            {
                slotUnlockRequest = new Retry(1f, 2f, 5, retry =>
                {
                    // The completion passed here is empty, and the callback returns true on every
                    // attempt.
                    slotManager.RequestAdvanceToUnlocked(this, () => { });
                    return true;
                });
                slotUnlockRequest.Start();
            }
        }

        /// <summary>
        /// Shows at most two units and drops the seconds once hours are present, with each suffix
        /// wrapped in size-28 rich-text tags. For example, 3725 splits into 1 h, 2 m and 5 s and
        /// shows only the hour and minute parts; 3600 shows the hour part alone, 65 shows minutes
        /// and seconds, and 0 shows "0" with the second suffix.
        /// </summary>
        private string FormatTimerText(int timeLeft)
        {
            int hours = timeLeft / 3600;
            timeLeft -= hours * 3600;
            int minutes = timeLeft / 60;
            int seconds = timeLeft - minutes * 60;

            if (hours > 0)
            {
                if (minutes > 0)
                {
                    return hours + "<size=28>" + H + "</size> " + minutes + "<size=28>" + M + "</size>";
                }

                return hours + "<size=28>" + H + "</size>";
            }

            if (minutes > 0)
            {
                return minutes + "<size=28>" + M + "</size> " + seconds + "<size=28>" + S + "</size>";
            }

            return seconds + "<size=28>" + S + "</size>";
        }
    }
}
