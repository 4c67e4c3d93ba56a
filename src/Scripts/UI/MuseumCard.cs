/*
 * Shows one collection card. SetCard stores the card and the tap callback, spawns the card's
 * prefab under ItemTransform and fills the upgrade bar. The later refresh methods reuse the stored
 * card and the spawned prefab, so SetCard must have run before them.
 */
using System;
using Game.Model;
using Game.Model.Client;
using JetBrains.Annotations;
using Scripts.Cards;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
	public class MuseumCard : MonoBehaviour
	{
        private const string TAG = "MuseumCard";
        [Header("Prefab Bindings")]
        public Transform ItemTransform;
        public GameObject UnlockMessage;
        public GameObject NotDiscoveredMessage;
        public CardUpgradeBar UpgradeBar;
        public Material LockedCardMaterial;

        private Card card;
        private CardPrefab cardPrefab;
        /// <summary>
        /// Must be non-null once a card that is not locked can be tapped, because OnClick invokes
        /// it without a check.
        /// </summary>
        private Action<MuseumCard> OnTapCallback;

        public Card Card { get { return card;  } }

        [UsedImplicitly]
        public void OnClick()
        {
            // Taps reach the callback for every card but locked ones; SetCard must run first, or
            // card is null here.
            if (card.State != CardState.Locked)
            {
                OnTapCallback(this);
            }
        }

        public void SetCard(Card card, Action<MuseumCard> onTapCallback, CardPrefab.LookAndFeelMode lookAndFeel = CardPrefab.LookAndFeelMode.UseCardState)
        {
            this.card = card;
            OnTapCallback = onTapCallback;
            // Each call spawns a new prefab instance as a child of ItemTransform.
            cardPrefab = Instantiate(card.Prefab, ItemTransform, false);
            cardPrefab.SetCard(card, false, lookAndFeel);
            UpgradeBar.SetCard(card);
        }

        /// <summary>
        /// Refreshes only the upgrade bar from the stored card; UpdateProgressWithLookAndFeel also
        /// re-applies the prefab's look.
        /// </summary>
        public void UpdateProgress()
        {
            UpgradeBar.SetCard(card);
        }

        public void UpdateProgressWithLookAndFeel(CardPrefab.LookAndFeelMode lookAndFeel = CardPrefab.LookAndFeelMode.UseCardState)
        {
            UpgradeBar.SetCard(card);
            cardPrefab.UpdateLookAndFeel(lookAndFeel, false);
        }
    }
}
