/*
 * Describes a shop offer that trades a gem price for a coin reward, with its own id; all values
 * are read-only after construction.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class ShopCoins
    {
        [SerializeField] private long id;
        [SerializeField] private int rewardCoins;
        [SerializeField] private int priceGems;
        
        internal ShopCoins(long id, int rewardCoins, int priceGems)
        {
            this.id = id;
            this.rewardCoins = rewardCoins;
            this.priceGems = priceGems;
        }
        
        public long Id => id;
        public int RewardCoins => rewardCoins;
        public int PriceGems => priceGems;
    }
}
