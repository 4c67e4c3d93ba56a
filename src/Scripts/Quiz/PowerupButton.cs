/*
 * Drives one powerup button, showing its icon, name and remaining count, with a state that picks
 * colors, badge sprite and whether it can be clicked. Start sets initialized, replaces
 * Uninitialized with Waiting and pushes the stored powerup and state to the UI. Before that,
 * SetPowerup and ChangeState only store values. OnClick forwards to OnClickCallback only in
 * Normal, and UsePowerup switches to Used and lowers the count. A powerup that is not unlocked
 * always ends up Locked once initialized.
 */
using System;
using Game.Model.Client;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Quiz
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Button))]
    public sealed class PowerupButton : MonoBehaviour
    {
        /// <summary>
        /// Count label format, so an amount of 3 shows as "3X".
        /// </summary>
        private const string AmountFormat = "{0}X";

        /// <summary>
        /// While false, SetPowerup and ChangeState store values without touching the child UI
        /// elements.
        /// </summary>
        private bool initialized;

        [SerializeField] private State state;

        [SerializeField] private Powerup powerup;

        private Button button;

        [Header("Scene Bindings")] public QuizManager QuizManager;

        [Header("Prefab Bindings")] [SerializeField]
        private Sprite NormalIconSprite;

        [SerializeField] private Sprite LockIconSprite;

        [SerializeField] private Image hex;

        [SerializeField] private Image icon;

        [SerializeField] private Text text;

        [SerializeField] private Image amountHex;

        [SerializeField] private Text amount;


        [Header("State Colors")] public Color DefaultTextColor = new Color(r: 0, g: 0, b: 0, a: 1);
        public Color NoUsesLeftTextColor = new Color(r: 1, g: 0, b: 0, a: 1);

        public Color DefaultButtonColor = new Color(r: 1, g: 1, b: 1, a: 1);
        public Color DefaultIconColor = new Color(r: 1, g: 1, b: 1, a: 1);

        public Color UsedButtonColor = new Color(r: 1, g: 1, b: 1, a: 1);
        public Color UsedIconColor = new Color(r: 1, g: 1, b: 1, a: 1);

        public Color UseBlockedButtonColor = new Color(r: 1, g: 1, b: 1, a: 1);
        public Color UseBlockedIconColor = new Color(r: 1, g: 1, b: 1, a: 1);

        public Color DisabledButtonColor = new Color(r: 1, g: 1, b: 1, a: 1);
        public Color DisabledIconColor = new Color(r: 1, g: 1, b: 1, a: 1);

        public enum State
        {
            Uninitialized,
            Waiting,
            Normal,
            Used,
            UseBlocked,
            NoUsesLeft,
            Disabled,
            Locked
        }


        public Powerup Powerup => powerup;

        /// <summary>
        /// Starts from the powerup's Amount unless a limit is given; SetAmount and UsePowerup
        /// change it afterwards.
        /// </summary>
        public int CurrentAmount { get; private set; }

        /// <summary>
        /// Read only inside ChangeState, so a new value shows on the next state change.
        /// </summary>
        public bool HideAmount { get; set; }

        public Action<PowerupButton> OnClickCallback;

        internal void Awake()
        {
            button = GetComponent<Button>();
        }

        internal void Start()
        {
            initialized = true;

            if (state == State.Uninitialized)
            {
                state = State.Waiting;
            }

            // CurrentAmount is passed as the limit, so an amount set before Start is kept rather
            // than reset to the powerup's Amount; if none was set it stays 0.
            SetPowerup(powerup, CurrentAmount);

            ChangeState(state);
        }

        private void OnDestroy()
        {
            initialized = false;
        }

        /// <summary>
        /// A null limit makes the count come from the powerup's Amount.
        /// </summary>
        public void SetPowerup(Powerup newPowerup)
        {
            SetPowerup(newPowerup, null);
        }

        public void SetPowerup(Powerup newPowerup, int? limit = null)
        {
            // A null powerup is ignored, keeping the previous powerup and count.
            if (newPowerup == null) return;

            powerup = newPowerup;
            // Example: limit 2 gives "2X" whatever Amount is; no limit takes powerup.Amount.
            CurrentAmount = limit ?? powerup.Amount;

            if (!initialized) return;

            if (state == State.Uninitialized) return;

            icon.sprite = powerup.Data.Sprite;
            text.text = powerup.Data.Name;
            amount.text = string.Format(AmountFormat, CurrentAmount);
        }

        /// <summary>
        /// No range or state check on the value; the label updates unless the state is
        /// Uninitialized.
        /// </summary>
        public void SetAmount(int newAmount)
        {
            CurrentAmount = newAmount;

            if (state == State.Uninitialized) return;

            amount.text = string.Format(AmountFormat, CurrentAmount);
        }

        public void UsePowerup()
        {
            // Only a Normal button with at least one use left is consumed; any other call does
            // nothing.
            if (state != State.Normal || CurrentAmount <= 0)
                return;

            // Used makes the button non-interactable, blocking further clicks until Normal is set
            // again.
            ChangeState(State.Used);

            // Example: 3 becomes 2 and shows "2X"; reaching 0 does not change the state by itself.
            CurrentAmount -= 1;

            amount.text = string.Format(AmountFormat, CurrentAmount);
        }

        [UsedImplicitly]
        private void OnClick()
        {
            // Drops clicks outside Normal and when no callback is set.
            if (state != State.Normal || OnClickCallback == null) return;

            OnClickCallback(this);
        }

        public State GetState()
        {
            return state;
        }

        public void ChangeState(State newState)
        {
            // Stored even before initialization so Start can apply it later.
            state = newState;

            if (!initialized || powerup == null) return;

            // Lock overrides any requested state, so asking for Normal on a locked powerup yields
            // Locked and a button that cannot be clicked.
            if (!powerup.Unlocked)
            {
                state = State.Locked;
            }

            // The count badge is hidden when HideAmount is set or the powerup is locked.
            amount.gameObject.SetActive(!HideAmount && state != State.Locked);

            button.interactable = state == State.Normal;

            switch (state)
            {
                // Each case sets the hex, icon and name colors (the name takes the icon color) and
                // the badge sprite; only Locked uses the lock sprite and only NoUsesLeft uses
                // NoUsesLeftTextColor for the count.
                case State.Normal:
                    this.hex.color = DefaultButtonColor;
                    this.icon.color = DefaultIconColor;
                    this.text.color = DefaultIconColor;
                    this.amountHex.sprite = NormalIconSprite;
                    this.amount.color = DefaultTextColor;
                    break;
                case State.Used:
                    this.hex.color = UsedButtonColor;
                    this.icon.color = UsedIconColor;
                    this.text.color = UsedIconColor;
                    this.amountHex.sprite = NormalIconSprite;
                    this.amount.color = DefaultTextColor;
                    break;
                case State.UseBlocked:
                    this.hex.color = UseBlockedButtonColor;
                    this.icon.color = UseBlockedIconColor;
                    this.text.color = UseBlockedIconColor;
                    this.amountHex.sprite = NormalIconSprite;
                    this.amount.color = DefaultTextColor;
                    break;
                case State.Locked:
                    this.hex.color = DisabledButtonColor;
                    this.icon.color = DisabledIconColor;
                    this.text.color = DisabledIconColor;
                    this.amountHex.sprite = LockIconSprite;
                    this.amount.color = DefaultTextColor;
                    break;
                case State.NoUsesLeft:
                    this.hex.color = DisabledButtonColor;
                    this.icon.color = DisabledIconColor;
                    this.text.color = DisabledIconColor;
                    this.amountHex.sprite = NormalIconSprite;
                    this.amount.color = NoUsesLeftTextColor;
                    break;
                case State.Disabled:
                    // Recolors only a hex that still has the default color, so an already tinted
                    // button keeps its tint; with the white defaults, Used and Default match and
                    // Used still gets recolored.
                    if (this.hex.color == DefaultButtonColor)
                    {
                        this.hex.color = DisabledButtonColor;
                        this.icon.color = DisabledIconColor;
                        this.text.color = DisabledIconColor;
                        this.amount.color = DefaultTextColor;
                    }

                    this.amountHex.sprite = NormalIconSprite;
                    break;
                case State.Uninitialized:
                // Waiting lands here too and is drawn with the disabled colors.
                default:
                    this.hex.color = DisabledButtonColor;
                    this.icon.color = DisabledIconColor;
                    this.text.color = DisabledIconColor;
                    this.amountHex.sprite = NormalIconSprite;
                    this.amount.color = DefaultTextColor;
                    break;
            }
        }
    }
}
