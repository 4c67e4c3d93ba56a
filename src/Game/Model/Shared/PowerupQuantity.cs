/*
 * Holds one powerup's stock: its id, whether it is unlocked and at what level, how many the player
 * has, and how many a restock gives and at what price. The getters only read, but Update copies
 * another instance's state into this one. Any code holding a reference to the entry therefore sees
 * the new values in place.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class PowerupQuantity
    {
        [SerializeField] private PowerupId type;
        [SerializeField] private bool unlocked;
        [SerializeField] private int unlockLvl;
        [SerializeField] private int amount;
        [SerializeField] private int restockAmount;
        [SerializeField] private SingleCurrencyPrice restockPrice;
        
        internal PowerupQuantity(
            PowerupId type,
            bool unlocked,
            int unlockLvl,
            int amount,
            int restockAmount,
            SingleCurrencyPrice restockPrice)
        {
            this.type = type;
            this.unlocked = unlocked;
            this.unlockLvl = unlockLvl;
            this.amount = amount;
            this.restockAmount = restockAmount;
            this.restockPrice = restockPrice;
        }
        
        public PowerupId Type => type;
        public bool Unlocked => unlocked;
        public int UnlockLvl => unlockLvl;
        public int Amount => amount;
        public int RestockAmount => restockAmount;
        public SingleCurrencyPrice RestockPrice => restockPrice;

        /// <summary>
        /// Copies every field except type from the argument, and the two entries' types are not
        /// compared. A null argument throws NullReferenceException. restockPrice is copied as a
        /// reference, so both entries then share the same SingleCurrencyPrice object.
        /// </summary>
        public void Update(PowerupQuantity powerup)
        {
            unlocked = powerup.unlocked;
            unlockLvl = powerup.unlockLvl;
            amount = powerup.amount;
            restockAmount = powerup.restockAmount;
            restockPrice = powerup.restockPrice;
        }
    }
}
