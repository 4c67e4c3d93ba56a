/*
 * Holds a price in coins and gems and picks one of them to format for display.
 */
using Game.Localization;
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class SingleCurrencyPrice
    {
        [SerializeField] private int coins;
        [SerializeField] private int gems;
        
        internal SingleCurrencyPrice(int coins, int gems)
        {
            this.coins = coins;
            this.gems = gems;
        }
        
        public int Coins => coins;
        public int Gems => gems;
        /// <summary>
        /// Gems win when above zero, else coins are used. For example, gems 3 with coins 500
        /// formats 3, and gems 0 with coins 500 formats 500, each through FormatAsLargeNumber.
        /// </summary>
        public string FormattedPrice => Gems > 0 ? Gems.FormatAsLargeNumber() : Coins.FormatAsLargeNumber();
    }
}
