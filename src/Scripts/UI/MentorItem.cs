/*
 * Renders one mentor card in the mentor list and passes taps to the scene's MentorManager.
 * UpdateData fills the card from the model's mentor data and marks the selected card with a border
 * and plate sprite. The layout then follows the mentor state: locked cards are grayscale with the
 * unlock level and no buttons, available cards show the buy button, and owned cards show a select
 * button reading active or select. Last, the price line shows gems, coins or "FREE".
 */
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
    public class MentorItem : MonoBehaviour
    {
        private const string TAG = "MentorItem";

        public MentorId MentorId;
        private Mentor mentor;

        [Header("Prefab Bindings")]
        public Text Name;
        public Text Description;

        public Image Plate;
        public Image Item;

        public Text Amount;

        public GameObject Border;

        public GameObject LockedLayout;
        public GameObject PriceCurrencyLayout;

        public Text UnlockMessage;
        public Text CurrencyPrice;
        public Image CurrencyIcon;
        public GameObject BuyButton;

        public Image SelectButton;
        public Text SelectButtonText;

        public MentorStatText Stat1;
        public MentorStatText Stat2;

        [Header("Look and Feel")]
        public Sprite NormalPlate;
        public Sprite SelectedPlate;
        public Sprite SelectButtonSprite;
        public Sprite ActiveButtonSprite;
        public Material GrayscaleMaterial;

        protected MentorManager manager;

        protected GameModel gameModel = Services.Current.GameModel;
        protected GameManager gameManager = Services.Current.GameManager;

        #region

        protected virtual void Start()
        {
            // The manager is found by searching the scene in Start, so taps are only passed on
            // once Start has run in a scene that contains a MentorManager.
            manager = GameObject.FindObjectOfType<MentorManager>();
        }

        [UsedImplicitly]
        public void OnTap()
        {
            // Passes the mentor last given to UpdateData; the manager decides whether a tap
            // selects it or offers a purchase.
            manager.OnTap(mentor);
        }

        #endregion

        public void UpdateData(Mentor mentor, bool isSelected)
        {
            // Kept so that OnTap can tell the manager which mentor this card shows.
            this.mentor = mentor; // save reference

            var mentorData = gameModel.MentorsData.Get(mentor.Id);

            Item.sprite = mentorData.Sprite;

            Name.text = mentorData.Name;
            Description.text = mentorData.Description;

            Stat1.UpdateStat(mentorData.Stat1Type, mentorData.Stat1Value);
            Stat2.UpdateStat(mentorData.Stat2Type, mentorData.Stat2Value);

            // Border
            Border.SetActive(isSelected);
            Plate.sprite = isSelected ? SelectedPlate : NormalPlate;

            // State
            switch (mentor.State)
            {
                case Mentor_State.Locked:
                    LockedLayout.SetActive(true);
                    // Inserts the mentor's unlock level into the {0} slot of the localized
                    // template, so level 5 fills in "5".
                    UnlockMessage.text = string.Format(LocalizedString.UNLOCKS_AT_LEVEL_X0.Get(), mentor.UnlockLvl);

                    // The grayscale material on the plate and icon marks a locked card; the other
                    // states set the material to null to restore the default look.
                    Plate.material = GrayscaleMaterial;
                    Item.material = GrayscaleMaterial;

                    BuyButton.gameObject.SetActive(false);
                    SelectButton.gameObject.SetActive(false);

                    break;
                case Mentor_State.Available:
                    LockedLayout.SetActive(false);

                    Plate.material = null;
                    Item.material = null;
                    
                    // BuyButton is already a GameObject, so it is toggled directly; SelectButton
                    // is an Image, which is why its gameObject is used.
                    BuyButton.SetActive(true);

                    SelectButton.gameObject.SetActive(false);
                    break;
                case Mentor_State.Owned:
                    LockedLayout.SetActive(false);

                    Plate.material = null;
                    Item.material = null;

                    BuyButton.SetActive(false);

                    SelectButton.gameObject.SetActive(true);
                    SelectButton.sprite = isSelected ? ActiveButtonSprite : SelectButtonSprite;
                    SelectButtonText.text = isSelected ? LocalizedString.ACTIVE.Get() : LocalizedString.SELECT.Get();
                    break;
            }

            var price = mentor.Price;
            // Gems win over coins: a price with both shows the gem icon, and one with neither
            // shows "FREE" with the icon hidden. The price is written whatever the mentor's state.
            if (price.Gems > 0)
            {
                CurrencyPrice.text = price.FormattedPrice;
                CurrencyIcon.sprite = gameModel.GameIcons.CurrencyGems;
                CurrencyIcon.gameObject.SetActive(true);
            }
            else if (price.Coins > 0)
            {
                CurrencyPrice.text = price.FormattedPrice;
                CurrencyIcon.sprite = gameModel.GameIcons.CurrencyCoins;
                CurrencyIcon.gameObject.SetActive(true);
            }
            else
            {
                CurrencyPrice.text = "FREE";
                CurrencyIcon.gameObject.SetActive(false);
            }
        }

        private void UpdateStat(MentorStatType statType, int statValue, GameObject stat, Text value, Text text, Image icon)
        {
            switch (statType)
            {
                case MentorStatType.BonusXp:
                    value.text = "+" + statValue + "%";
                    stat.SetActive(true);

                    text.gameObject.SetActive(true);
                    icon.gameObject.SetActive(false);
                    break;
                case MentorStatType.BonusGold:
                    value.text = "+" + statValue + "%";
                    stat.SetActive(true);

                    text.gameObject.SetActive(false);
                    icon.gameObject.SetActive(true);
                    break;
                default:
                    stat.SetActive(false);
                    break;
            }
        }
    }
}
