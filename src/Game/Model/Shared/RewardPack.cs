/*
 * Describes a reward pack: its type, coins and gems, lists of card, powerup and charm slots, and a
 * RewardPack_State. The lists are stored as passed and handed back as IList, so the pack shares
 * them with the code that built it and with callers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class RewardPack
    {
        [SerializeField] private PackType type;
        [SerializeField] private int coins;
        [SerializeField] private int gems;
        [SerializeField] private List<CardSlot> cards;
        [SerializeField] private List<PowerupSlot> powerups;
        [SerializeField] private List<CharmSlot> charms;
        /// <summary>
        /// Kept apart from the contents above: a RewardPack_State holds a currency value plus charm
        /// count and card progress lists.
        /// </summary>
        [SerializeField] private RewardPack_State state;
        
        internal RewardPack(
            PackType type,
            int coins,
            int gems,
            List<CardSlot> cards,
            List<PowerupSlot> powerups,
            List<CharmSlot> charms,
            RewardPack_State state
        )
        {
            this.type = type;
            this.coins = coins;
            this.gems = gems;
            this.cards = cards;
            this.powerups = powerups;
            this.charms = charms;
            this.state = state;
        }
        
        public PackType Type => type;
        public int Coins => coins;
        public int Gems => gems;
        /// <summary>
        /// Each getter returns the stored list, not a copy. A list is null if null was passed,
        /// since nothing is checked.
        /// </summary>
        public IList<CardSlot> Cards => cards;
        public IList<PowerupSlot> Powerups => powerups;
        public IList<CharmSlot> Charms => charms;
        public RewardPack_State State => state;
    }
}
