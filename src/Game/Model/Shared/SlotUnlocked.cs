/*
 * Pairs a currency value with the pack slot it concerns for an unlocked slot; both are set once by
 * the internal constructor.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class SlotUnlocked
    {
        [SerializeField] private Currency currency;
        [SerializeField] private PackSlot slot;
        
        internal SlotUnlocked(Currency currency, PackSlot slot)
        {
            this.currency = currency;
            this.slot = slot;
        }
        
        public Currency Currency => currency;
        public PackSlot Slot => slot;
    }
}
