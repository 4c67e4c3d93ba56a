/*
 * Describes what a pack yields: a card count, coin and gem ranges, and minimum rare and epic
 * counts. RewardSpecificationCollection keeps one list of these per pack rarity and picks an entry
 * by league.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class RewardSpecification
    {
        [SerializeField] private int cards;
        /// <summary>
        /// The minimum and maximum pairs are stored as given; nothing here checks that a minimum
        /// does not exceed its maximum.
        /// </summary>
        [SerializeField] private int minCoins;
        [SerializeField] private int maxCoins;
        [SerializeField] private int minGems;
        [SerializeField] private int maxGems;
        [SerializeField] private int minRares;
        [SerializeField] private int minEpics;
        
        /// <summary>
        /// Public, so code outside this assembly can build one; the seven arguments map onto the
        /// fields in order.
        /// </summary>
        public RewardSpecification(
            int cards,
            int minCoins,
            int maxCoins,
            int minGems,
            int maxGems,
            int minRares,
            int minEpics
        )
        {
            this.cards = cards;
            this.minCoins = minCoins;
            this.maxCoins = maxCoins;
            this.minGems = minGems;
            this.maxGems = maxGems;
            this.minRares = minRares;
            this.minEpics = minEpics;
        }
        
        public int Cards => cards;
        public int MinCoins => minCoins;
        public int MaxCoins => maxCoins;
        public int MinGems => minGems;
        public int MaxGems => maxGems;
        public int MinRares => minRares;
        public int MinEpics => minEpics;
    }
}
