/*
 * Drives one free-pack slot through three display states: a countdown while locked and a collect
 * prompt once unlocked. A manager registers the slot index, and SetPack stores the pack data and
 * unlock time and picks the starting state. Each UpdateTick call while locked refreshes the timer
 * text and the unlock price until the server time passes the unlock moment. Every state change
 * toggles the text and background objects and writes the state into the Animator's "State"
 * integer. OnTimerUpdated listeners get the seconds left, the formatted text and the price
 * whenever the shown second changes.
 */
using Commons;
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    [ExecuteInEditMode]
    public class FreeSlot : MonoBehaviour
    {
        private readonly string H = LocalizedString.H.Get();
        private readonly string M = LocalizedString.M.Get();
        private readonly string S = LocalizedString.S.Get();
        
        [SerializeField]
        private Animator Animator;

        private SlotManager slotManager;

        private int price;

        private Commons.Unity.Retry slotUnlockRequest;
        /// <summary>
        /// Caches the last whole second displayed, so the text, price and listeners are only
        /// refreshed when that number changes.
        /// </summary>
        private int secondsLeft;
        private bool showTapToUnlock;

        [SerializeField]
        private State state;

        [Header("Prefab Bindings")]
        public Image DefaultBackground;
        public Image EffectBackground;
        
        public Text TimerText;
        public Text CollectText;

        public Image Pack;
        public Text PackText;
        public Text LeagueText;
        public Text MessageText;

        [Header("Sprites")]
        public Sprite EmptySlotIcon;
        public Sprite FreePackIcon;
        public Sprite UnlockingBackground;
        public Sprite UnlockedBackground;

        public int SlotIndexOneBased { get; private set; }

        public int SlotIndexZeroBased
        {
            get { return SlotIndexOneBased - 1; }
        }

        public FreePackSlot PackSlotData { get; private set; }

        public RectTransform PackRectTransform { get; private set; }

        private System.DateTime UnlockTime = System.DateTime.MaxValue;

        public System.Action<int, string, string> OnTimerUpdated { get; set; }
        
        private readonly GameModel gameModel = Services.Current.GameModel;
        private readonly GameManager gameManager = Services.Current.GameManager;

        private void Awake()
        {
            Animator.enabled = false;
            PackRectTransform = Pack.rectTransform;
            CollectText.text = LocalizedString.COLLECT.Get();
            TimerText.text = string.Empty;
            // Starting in Uninitialized shows the default background and hides the message, timer
            // and collect texts before any pack arrives.
            ChangeState(State.Uninitialized);
        }

        private void OnEnable()
        {
            // Pushes the stored state back into the animator each time the object is enabled, so
            // its animation matches the current state.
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

        public void SetPack(FreePackSlot packSlot, bool setLook = false)
        {
            PackSlotData = packSlot;
            TimerText.text = string.Empty;
            // The pack time is in milliseconds. If it already lies before the server clock, the
            // slot opens as Unlocked; otherwise it is Locked and the countdown starts.
            UnlockTime = packSlot.Time.ToDateTimeFromMilliseconds();

            if (UnlockTime < gameManager.ServerTimeNow)
            {
                ChangeState(State.Unlocked);
            }
            else
            {
                ChangeState(State.Locked);
            }
        }

        public void StartAnimations()
        {
            Animator.enabled = true;
        }

        [UsedImplicitly]
        public void OnUserAction()
        {
            if (state == State.Unlocked)
            {
                // The hour comes from the device's local clock, not server time, and becomes part
                // of the analytics label, as in "HourOfDay_09".
                var hour = System.DateTime.Now.ToString("HH");
                Services.Current.AnalyticsManager.LogEvent("Pack", "OpenFreePack", "HourOfDay_" + hour, 1L);
                gameManager.ClaimFreePack(() => { }, () => { });
            }
        }

        public void UpdateTick()
        {
            if (state == State.Locked)
            {
                UpdateTimer();
            }
        }

        private void ChangeState(State newState)
        {
            MessageText.gameObject.SetActive(newState == State.Locked);
            TimerText.gameObject.SetActive(newState == State.Locked);
            CollectText.gameObject.SetActive(newState == State.Unlocked);

            // Uninitialized and Locked share the default background; only Unlocked switches to the
            // effect background.
            var defaultBackground = newState == State.Uninitialized || newState == State.Locked;
            DefaultBackground.gameObject.SetActive(defaultBackground);
            EffectBackground.gameObject.SetActive(!defaultBackground);

            state = newState;
            Animator.SetInteger("State", (int)newState);
        }

        private void UpdateTimer()
        {
            var timeLeftInSeconds = (float)(UnlockTime - gameManager.ServerTimeNow).TotalSeconds;
            // Rounds the remaining time up to whole seconds and clamps it at zero: 61.2 s left
            // shows as 62, and any negative value becomes 0.
            var timeLeft = (int)System.Math.Max(0, System.Math.Ceiling(timeLeftInSeconds));
            if (timeLeft != this.secondsLeft)
            {
                this.secondsLeft = timeLeft;

                var timerText = FormatTimerText(this.secondsLeft);
                TimerText.text = timerText;

                // cost
                var price = (int)System.Math.Ceiling(gameModel.UnlockCostPerHour / 60f * System.Math.Ceiling(this.secondsLeft / 60f));
                // The price above charges per started minute: UnlockCostPerHour / 60 per minute,
                // times the remaining minutes rounded up, then rounded up again. With 30 per hour
                // and 125 s left, that is 3 minutes × 0.5 = 1.5, so the price is 2.
                if (price != this.price)
                {
                    this.price = price;
                    var priceText = price.ToString();
                    // Both branches notify listeners with the same three values; the cached price
                    // is only replaced when the new value differs.
                    if (OnTimerUpdated != null)
                    {
                        OnTimerUpdated(timeLeft, timerText, priceText);
                    }
                }
                else if (OnTimerUpdated != null)
                {
                    OnTimerUpdated(timeLeft, timerText, this.price.ToString());
                }
            }

            // When the countdown reaches zero the slot flips to Unlocked, and later UpdateTick
            // calls then do nothing because they only act while Locked.
            if (this.secondsLeft == 0 && state == State.Locked)
            {
                ChangeState(State.Unlocked);
            }
        }
        private string FormatTimerText(int timeLeft)
        {
            // Splits the seconds into hours, minutes and seconds and shows at most two units, with
            // the unit labels wrapped in size-28 rich text. For example, 3725 s gives "1h 2m" with
            // the seconds dropped, 3600 gives "1h", 125 gives "2m 5s" and 45 gives "45s".
            var hrs = timeLeft / 3600;
            timeLeft -= hrs * 3600;

            var mins = timeLeft / 60;
            timeLeft -= mins * 60;

            var secs = timeLeft;

            if (hrs > 0) {
                if (mins > 0) {
                    return hrs + "<size=28>" + H + "</size> " + mins + "<size=28>" + M + "</size>";
                }

                return hrs + "<size=28>" + H + "</size>";
            }
            
            if (mins > 0) {
                return mins + "<size=28>" + M + "</size> " + secs + "<size=28>" + S + "</size>";
            }
            
            return secs + "<size=28>" + S + "</size>";
        }

        public enum State
        {
            /// <summary>
            /// These values are cast to int for the animator parameter, so their order matters: 0,
            /// 1 and 2.
            /// </summary>
            Uninitialized = 0,
            Locked,
            Unlocked
        }
    }
}
