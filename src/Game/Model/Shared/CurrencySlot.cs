using System;
using Game.Model.Client;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Shop) Shop Slot.
    /// </summary>
    [Serializable] // MUST be serializable for unity, otherwise list collections serialization won't work
    public sealed class CurrencySlot : IOrderedSlot
    {
        /// <summary>
        /// Order implements IOrderedSlot, so it sets the display order of shop slots, not the
        /// amount.
        /// </summary>
        [SerializeField] private CurrencyType type;
        [SerializeField] private int amount;
        [SerializeField] private int order;

        internal CurrencySlot(CurrencyType type, int amount, int order)
        {
            this.type = type;
            this.amount = amount;
            this.order = order;
        }

        public CurrencyType Type => type;

        public int Amount => amount;

        public int Order => order;
    }
}
