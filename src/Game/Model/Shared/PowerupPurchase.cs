/*
 * Pairs a powerup quantity entry with a Currency value for a powerup purchase. Both are read-only
 * after the internal constructor sets them.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class PowerupPurchase
    {
        [SerializeField] private PowerupQuantity inventory;
        [SerializeField] private Currency currency;
        
        internal PowerupPurchase(
            PowerupQuantity inventory,
            Currency currency
        )
        {
            this.inventory = inventory;
            this.currency = currency;
        }
        
        public PowerupQuantity Inventory => inventory;
        public Currency Currency => currency;
    }
}
