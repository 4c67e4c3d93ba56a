/*
 * SetPackInfo fills the popup's texts from a pack type and its reward specification. Show stores
 * the open-now action and activates the popup, OnOpenNowPressed runs that action, and Hide clears
 * it and deactivates the popup.
 */
using System;
using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    /// <summary>
    /// A pack slot's speed-up popup: the pack, what it holds, its league, the time left (or the
    /// unlock time, before unlocking) and the gem cost to open it now. The open-now button runs
    /// the action given to Show, until Hide.
    /// </summary>
    public class PackSlotPopup : MonoBehaviour
    {
        [Header("Prefab Bindings")]
        public Text TitleText;
        public Image PackImage;
        public Text CardsText;
        public Text CoinsText;
        public Text GemsText;
        public Text AtLeastText;
        public Text TimeLeftLabel;
        public Text TimeLeftText;
        public Text OpenNowText;
        public Text OpenNowCostText;
        public Text LeagueText;

        private Action onOpenNow;

        public void SetPackInfo(PackType packType, RewardSpecification reward, bool unlocking)
        {
            TitleText.text = packType.ToLocalizedPackString().Get();
            PackImage.sprite = packType.GetSprite();
            CardsText.text = reward.Cards + " " + LocalizedString.CARDS.Get();
            // Coin and gem ranges are shown as min-max; for example, MinCoins 10 and MaxCoins 20
            // give "10-20" followed by the coins word.
            CoinsText.text = reward.MinCoins + "-" + reward.MaxCoins + " " + LocalizedString.COINS.Get();
            GemsText.text = reward.MinGems + "-" + reward.MaxGems + " " + LocalizedString.GEMS.Get();
            // Each rarity part is appended only when its minimum is positive; MinEpics 1 and
            // MinRares 0 give the prefix, then " 1 " and the epic card word.
            AtLeastText.text = LocalizedString.CONTAINS_AT_LEAST.Get()
                + (reward.MinEpics > 0 ? " " + reward.MinEpics + " " + LocalizedString.EPIC_CARD.Get() : "")
                + (reward.MinRares > 0 ? " " + reward.MinRares + " " + LocalizedString.RARE_CARD.Get() : "");
            // Hidden when neither minimum is positive, so the prefix alone is never shown.
            AtLeastText.gameObject.SetActive(reward.MinEpics > 0 || reward.MinRares > 0);
            // While the pack is unlocking, the label reads as time left; otherwise it reads as how
            // long unlocking takes.
            TimeLeftLabel.text = (unlocking ? LocalizedString.TIME_LEFT : LocalizedString.UNLOCKING_TAKES).Get();
            OpenNowText.text = LocalizedString.OPEN_NOW.Get();
        }

        public void Show(Action onOpenNow)
        {
            this.onOpenNow = onOpenNow;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            // Cleared so a press arriving after Hide runs nothing.
            onOpenNow = null;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Not called from code shown here; the attribute marks it as invoked implicitly, such as
        /// by a UI button event.
        /// </summary>
        [UsedImplicitly]
        public void OnOpenNowPressed()
        {
            onOpenNow?.Invoke();
        }
    }
}
