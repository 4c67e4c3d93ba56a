/*
 * Describes one card offer in the shop: its id, the card, how many are available, and prices for
 * buying all or one. UpdateState refreshes the offer in place from another instance with the same
 * id.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class ShopCard
    {
        [SerializeField] private long id;
        [SerializeField] private int card;
        [SerializeField] private int available;
        [SerializeField] private Currency priceAll;
        [SerializeField] private Currency priceOne;
        
        internal ShopCard(
            long id,
            int card,
            int available,
            Currency priceAll,
            Currency priceOne
        )
        {
            this.id = id;
            this.card = card;
            this.available = available;
            this.priceAll = priceAll;
            this.priceOne = priceOne;
        }
        
        public long Id => id;
        public int Card => card;
        public int Available => available;
        public Currency PriceAll => priceAll;
        public Currency PriceOne => priceOne;

        /// <summary>
        /// Throws ArgumentException when the ids differ, before any field changes, so a mismatched
        /// update leaves this offer as it was. Otherwise it copies card, available and both prices
        /// and keeps id.
        /// </summary>
        public void UpdateState(ShopCard other)
        {
            if (other.Id != Id)
            {
                throw new ArgumentException("Card ID mismatch.");
            }
            
            card = other.Card;
            available = other.Available;
            priceAll = other.PriceAll;
            priceOne = other.PriceOne;
        }
    }
}
