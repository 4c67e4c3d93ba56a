/*
 * One league's block in the museum list. It shows the league title and unlocks heading.
 * AssignCards sizes the block from the number of card rows and moves the given cards into its
 * grid.
 */
using System.Collections.Generic;
using Commons.Unity;
using Game.Localization;
using Scripts.Cards;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Museum
{
    public class LeagueSection : MonoBehaviour
    {
        [Header("Prefab Bindings")]
        public RectTransform RectTransform;
        public Image LeagueIcon;
        public Text TierText;
        public Text TitleText;
        public Text TrophiesText;
        public GameObject TrophiesIconLayout;
        public GameObject UnlocksTitleLayout;
        public Text UnlocksTitleText;

        public Transform CardGridTransform;
        public GridLayoutGroup CardGrid;
        public int TotalPaddingHeight = 200;
        public int HeightPerRow = 550;

        public void SetTitle(LocalizedString localizedTitle)
        {
            TitleText.text = localizedTitle.Get();
            UnlocksTitleText.text = LocalizedString.UNLOCKS.Get();
        }

        public void AssignCards(ICollection<CardPrefab> cards)
        {
            var amountOfCards = cards.Count;
            var amountOfRows = 0;
            
            if (amountOfCards > 0)
            {
                // Ceiling of cards / 3, so rows of three. Example: 7 cards give 1 + 6 / 3 = 3 rows
                // and a height of 200 + 3 * 550 = 1850 with the defaults; no cards give padding
                // only.
                amountOfRows = 1 + (amountOfCards - 1) / 3;
            }

            UnlocksTitleLayout.SetActive(amountOfCards > 0);
            
            // Adjust height of section
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, TotalPaddingHeight + amountOfRows * HeightPerRow);

            foreach (var card in cards)
            {
                // Cards are instantiated elsewhere and reparented here under CardGridTransform.
                card.transform.SetParent(null);
                card.transform.SetParent(CardGridTransform);
            }        
        }
    }
}
