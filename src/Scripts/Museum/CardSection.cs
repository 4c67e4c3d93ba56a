/*
 * Lays out one titled section of the museum card grid. AssignCards sizes the section vertically
 * from its card count, shows owned against total cards, and moves each card object under the grid.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Localization;
using Game.Model.Client;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Museum
{
    public class CardSection : MonoBehaviour
    {
        [Header("Prefab Bindings")] 
        public RectTransform RectTransform;
        public Text TitleText;
        public Text AmountText;
        public Transform CardGridTransform;
        public GridLayoutGroup CardGrid;

        /// <summary>
        /// Height added once regardless of card count; with no cards the section is exactly this
        /// tall.
        /// </summary>
        public int TotalPaddingHeight = 200;
        public int HeightPerRow = 550;
        
        public void SetTitle(LocalizedString localizedTitle)
        {
            TitleText.text = localizedTitle.Get();
        }

        public void AssignCards(ICollection<MuseumCard> cards)
        {
            var cardsAmount = cards.Count;
            var ownedCardsAmount = cards.Count(card => card.Card.State == CardState.Owned);
            var rows = 0;
            if (cardsAmount > 0)
            {
                // Rounds up with three cards per row: 7 cards give 1 + 6 / 3 = 3 rows, and the
                // section becomes 200 + 3 * 550 = 1850 high with the defaults.
                rows = 1 + (cardsAmount - 1) / 3;
            }

            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, TotalPaddingHeight + rows * HeightPerRow);

            // Counts only cards whose state is Owned, so 2 owned out of 7 shows "2/7".
            AmountText.text = ownedCardsAmount + "/" + cardsAmount;

            foreach (var card in cards)
            {
                // reset parent - otherwise aspect ratio fix functionality does not work
                card.transform.SetParent(null);
                card.transform.SetParent(CardGridTransform);
            }
        }
    }
}
