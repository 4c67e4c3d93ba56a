/*
 * A selectable powerup plate that wraps a Quiz.PowerupButton. SetPowerup fills the unlock, restock
 * amount and price texts from a Powerup. ChangeState swaps the plate sprite, forwards Normal or
 * Locked to the inner button, and chooses between the buy button and the unlock text.
 * ShowReducedGUI hides both of these. Clicks go to callbacks set by the owner: OnClick selects and
 * opens a tooltip, and OnBuyClick asks the owner to buy, then refreshes the plate.
 */
using System;
using Game.Localization;
using Game.Model.Client;
using Game.Services;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.PowerupSelection
{
    [ExecuteInEditMode, RequireComponent(typeof(Button))]
    public sealed class PowerupSelectionButton : MonoBehaviour
    {
        public enum State
        {
            /// <summary>
            /// In Uninitialized, ChangeState still sets the visibility of the buy button and texts,
            /// but leaves the sprites and the inner button as they are.
            /// </summary>
            Uninitialized, Normal, Selected, Locked
        }
        
        private readonly UnityServices unityServices = Services.Current.UnityServices;
        private readonly SoundManager soundManager = Services.Current.SoundManager;
        private readonly Color TransparentColor = new Color(1, 1, 1, 0);
        private readonly Color OpaqueColor = new Color(1, 1, 1, 1);

        /// <summary>
        /// Serialized so that a state set in the inspector survives reloads.
        /// </summary>
        [SerializeField] private State state;
        [SerializeField] private Quiz.PowerupButton powerupButton;
        public Quiz.PowerupButton PowerupButton => powerupButton; 
        
        [Header("Prefab Bindings")]
        public GameObject BuyButton;
        public Image PlateImage;
        public Text UnlockText;
        public Text BuyAmountText;
        public Text BuyPriceText;
        public Image BuyPriceIcon;

        public Text TooltipText;
        public Transform TooltipTransform;
        
        [SerializeField] private Sprite DisabledSprite;
        [SerializeField] private Sprite NormalSprite;
        [SerializeField] private Sprite SelectedSprite;
        
        private Powerup powerup;
        public Action<PowerupSelectionButton> OnClickCallback;
        public Action<PowerupSelectionButton, Action> OnBuyPowerupCallback;
        public Action<PowerupSelectionButton> OnTooltipCallback;

        private bool showReducedGUI = false;
        
        /// <summary>
        /// The setter reapplies visibility using the current state: the buy button shows only when
        /// the GUI is full and the plate is not locked, and the unlock text only when the GUI is
        /// full and the plate is locked.
        /// </summary>
        public bool ShowReducedGUI
        {
            get
            {
                return showReducedGUI;
            }
            set
            {
                showReducedGUI = value;
                
                BuyButton.SetActive(!showReducedGUI && !(state == State.Locked));
                UnlockText.gameObject.SetActive(!showReducedGUI && state == State.Locked);
                
            }
        }

        [UsedImplicitly]
        public void OnClick()
        {
            // Only a Normal plate fires the selection callback and sound; a Selected plate skips
            // them but still opens the tooltip, as any plate that is not Locked does.
            if (state == State.Normal && OnClickCallback != null)
            {
                OnClickCallback(this);
                soundManager.PlaySFX(Game.Services.Services.Current.GameModel.GameSounds.PowerupSelect);
            }

            if (state != State.Locked)
            {
                OnTooltipCallback?.Invoke(this);
            }
        }

        [UsedImplicitly]
        public void OnBuyClick()
        {
            if (state != State.Locked)
            {
                // This callback has no null check, so the owner must set it. The completion action
                // reapplies the same powerup and the current state, which refreshes the restock
                // texts after a purchase.
                OnBuyPowerupCallback(this, () =>
                {
                    SetPowerup(powerup);
                    ChangeState(state);
                });
            }
        }

        public void SetPowerup(Powerup powerup)
        {
            this.powerup = powerup;
            PowerupButton.SetPowerup(powerup);
            // The localized template receives the unlock level as its {0} argument.
            UnlockText.text =
                string.Format(LocalizedString.UNLOCKS_AT_LEVEL_X0.Get(), powerup.UnlockLvl);

            BuyAmountText.text = "+" + powerup.RestockAmount;
            BuyPriceText.text = powerup.RestockPrice.FormattedPrice;
        }

        public void ChangeState(State newState)
        {
            state = newState;

            BuyButton.SetActive(!ShowReducedGUI && !(state == State.Locked));
            // The restock amount is hidden only when locked, whether or not the GUI is reduced.
            BuyAmountText.gameObject.SetActive(!(state == State.Locked));
            UnlockText.gameObject.SetActive(!ShowReducedGUI && state == State.Locked);

            // Selected and Normal both set the inner button to Normal; they differ only in the
            // plate sprite.
            switch (state)
            {
                case State.Selected:
                    PlateImage.sprite = SelectedSprite;
                    powerupButton.ChangeState(Quiz.PowerupButton.State.Normal);
                    break;
                case State.Normal:
                    PlateImage.sprite = NormalSprite;
                    powerupButton.ChangeState(Quiz.PowerupButton.State.Normal);
                    break;
                case State.Locked:
                    PlateImage.sprite = DisabledSprite;
                    powerupButton.ChangeState(Quiz.PowerupButton.State.Locked);
                    break;
                default:
                    break;
            }
        }
    }
}
