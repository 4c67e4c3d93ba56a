/*
 * Holds a popup with a message, an optional highlight line and a price with a coin or gem icon,
 * and runs a stored callback when its confirm control is pressed. Show stores the callback and
 * activates the object; Hide clears it and deactivates the object, so a press after Hide does
 * nothing.
 */
using System;
using Commons.Unity;
using Game.Localization;
using Game.Model;
using Game.Services;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
	public class MessagePopup : MonoBehaviour
	{
        [Header("Prefab Bindings")]
        public Text MessageText;
        public Text HilightText;
        public Text PriceText;
        public Image PriceCurrencyIcon;
        public RectTransform HilightSection;
        public GameObject ConfirmButton;

        private Action OnConfirmPressedHandler;

        /// <summary>
        /// Resolved when the component instance is constructed, so Services.Current must already be
        /// set by then.
        /// </summary>
        private readonly GameModel gameModel = Services.Current.GameModel;

        public void Show(Action onOpen)
        {
            OnConfirmPressedHandler = onOpen;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            OnConfirmPressedHandler = null;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// HilightText and PriceCurrencyIcon may be left unbound, but MessageText and PriceText
        /// must be bound; showGemsCurrency picks the gems icon over the coins icon.
        /// </summary>
        public void SetTexts(string messageText, string hilightText, string priceText, bool showGemsCurrency)
        {
            MessageText.text = messageText;
            PriceText.text = priceText;
            if (HilightText != null)
            {
                HilightText.text = hilightText;
            }
            if (PriceCurrencyIcon != null)
            {
                PriceCurrencyIcon.sprite = showGemsCurrency ? gameModel.GameIcons.CurrencyGems : gameModel.GameIcons.CurrencyCoins;
            }
        }

        [UsedImplicitly]
        public void OnConfirmPressed()
        {
            if (OnConfirmPressedHandler != null)
            {
                OnConfirmPressedHandler.Invoke();
            }
        }
    }
}
