/*
 * Describes a shop offer of gems tied to an in-app purchase product id, with its own id and gem
 * reward, all read-only.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class ShopGems
    {
        [SerializeField] private long id;
        [SerializeField] private int rewardGems;
        [SerializeField] private string iapId;
        
        internal ShopGems(long id, int rewardGems, string iapId)
        {
            this.id = id;
            this.rewardGems = rewardGems;
            this.iapId = iapId;
        }
        
        public long Id => id;
        public int RewardGems => rewardGems;
        public string IapId => iapId;
    }
}
