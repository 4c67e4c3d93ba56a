/*
 * When enabled during play, instantiates the card with CardId into both the big and the small
 * layout, using that card's own prefab, so the two presentations can be inspected side by side.
 */
using Game.Services;
using UnityEngine;

namespace Scripts.Debugging
{
    using Cards;

    [ExecuteInEditMode]
    public class DebugCardSection : MonoBehaviour
    {
        public int CardId;

        [Header("Scene Bindings")]
        public InitializationScript InitScript;
        
        [Header("Prefab Bindings")]
        public Transform BigLayout;
        public Transform SmallLayout;

        private void OnEnable()
        {
            // ExecuteInEditMode makes OnEnable run in the editor too, and this check keeps cards
            // from being spawned there.
            if (Application.isPlaying)
            {
                UpdateCards();
            }
        }

        private void UpdateCards()
        {
            if (CardId == 0 || InitScript == null)
                return;

            var cardModel = InitScript.GameData.Cards.Get(CardId);

            // Only an empty layout gets a card, so disabling and re-enabling the component does
            // not stack duplicates.
            if (BigLayout.childCount == 0)
            {
                var bigCard = Instantiate(cardModel.Prefab, BigLayout, false);
                bigCard.SetCard(cardModel, true, CardPrefab.LookAndFeelMode.UseCardState);
            }

            if (SmallLayout.childCount == 0)
            {
                var smallCard = Instantiate(cardModel.Prefab, SmallLayout, false);
                smallCard.SetCard(cardModel, false, CardPrefab.LookAndFeelMode.UseCardState);
            }
        }
    }
}
