/*
 * Holds a player's coin and gem balances as two integers.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Shared) Player currency.
    /// </summary>
    [Serializable]
    public sealed class Currency
    {
        [SerializeField] private int coins;
        [SerializeField] private int gems;

        internal Currency(int coins, int gems)
        {
            this.coins = coins;
            this.gems = gems;
        }

        public int Coins => coins;

        public int Gems => gems;

        /// <summary>
        /// Overwrites both balances with those of the given instance, so this object changes in
        /// place and every holder of the reference sees the new values. The argument must not be
        /// null.
        /// </summary>
        public void Update(Currency currency)
        {
            coins = currency.Coins;
            gems = currency.Gems;
        }
    }
}
