/*
 * Serializable card definition whose id, rarity, category, league, prefab, sprites and data come
 * from Unity serialization, with runtime-only progress, max level and per-level texts added after
 * load. State compares the card's league with the player's highest league from the GameModel of
 * Services.Services.Current, then checks progress, to give Locked, Owned or NotOwned. Title maps
 * the id into the localized-string range by a fixed offset.
 */
using System;
using System.Collections.Generic;
using Commons.Unity;
using Game.Localization;
using Game.Model.Shared;
using Scripts.Cards;
using UnityEngine;
using Game.Services;

namespace Game.Model.Client
{

    [Serializable]
    public sealed class Card
    {
        [SerializeField]
        int id;

        [SerializeField]
        CardRarity rarity;

        [SerializeField]
        Category category;

        [SerializeField]
        LeagueId leagueId;

        [SerializeField]
        CardPrefab prefab;

        [SerializeField]
        Sprite mainSprite;

        [SerializeField]
        Sprite[] sprites;

        [SerializeField]
        string[] data;

        /// <summary>
        /// Texts keyed by level and filled by UpdateText; created in the private constructor so
        /// that every instance starts with an empty dictionary.
        /// </summary>
        [NonSerialized]
        public readonly IDictionary<int, string> Texts;

        [NonSerialized]
        CardProgress progress;
        
        /// <summary>
        /// Read from Services.Services.Current when the instance is constructed, so that service
        /// must exist by then.
        /// </summary>
        readonly GameModel gameModel = Services.Services.Current.GameModel;

        [NonSerialized]
        int maxLevel;

        /// <summary>
        /// Private constructor chained through this() so that the public constructor also creates
        /// Texts.
        /// </summary>
        Card()
        {
            this.Texts = new Dictionary<int, string>();
        }

        public Card(int id, CardRarity rarity, Category category, LeagueId leagueId) : this()
        {
            this.id = id;
            this.rarity = rarity;
            this.category = category;
            this.leagueId = leagueId;
        }

        public int Id { get { return id; } }

        public CardRarity Rarity { get { return rarity; } }

        public Category Category { get { return category; } }

        public LeagueId LeagueId { get { return leagueId; } }

        public CardPrefab Prefab { get { return prefab; } }

        public Sprite MainSprite { get { return mainSprite; } }

        public Sprite[] Sprites { get { return sprites; } }

        public string[] Data { get { return data; } }

        public CardProgress Progress { get { return progress; } }

        public int MaxLevel
        {
            get
            {
                return maxLevel;
            }
            set
            {
                maxLevel = value;
            }
        }

        private const int LOCALIZED_STRING_CARD_BASE = 100000;

        /// <summary>
        /// Card id 9101 gives LocalizedString value 109101.
        /// </summary>
        public LocalizedString Title { get { return (LocalizedString) (LOCALIZED_STRING_CARD_BASE + id); } }

        public CardState State
        {
            get
            {
                // Locked takes priority over any progress; the enum values are compared by their
                // underlying numbers.
                if (leagueId > gameModel.Profile.MaxLeagueId) {
                    return CardState.Locked;
                }

                // Level 1 with a count of 0 is still not owned, while any level above 1 is owned
                // whatever the count. Null progress, as after ResetCardProgress, is not owned.
                if (Progress != null && (Progress.Level > 1 || Progress.Level == 1 && Progress.Count > 0))
                {
                    return CardState.Owned;
                }
                return CardState.NotOwned;
            }
        }

        public void UpdateProgress(CardProgress progress)
        {
            this.progress = progress;
        }

        public void UpdateText(CardText cardText)
        {
            this.Texts.AddOrUpdate(cardText.Level, cardText.Text);
        }
    }
}
