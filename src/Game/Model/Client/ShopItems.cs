using System;
using System.Collections.Generic;
using Game.Localization;
using UnityEngine;

namespace Game.Model.Client
{
    /// <summary>
    /// The shop tiles' static look and default price, one entry per slot; the server's offers
    /// update them once the shop is fetched.
    /// </summary>
    [CreateAssetMenu]
    public sealed class ShopItems : ScriptableObject
    {
        [SerializeField]
        List<ShopItemData> items;

        /// <summary>
        /// Null when no entry has the slot.
        /// </summary>
        public ShopItemData GetDataForSlot(ShopItemSlot slot)
        {
            return items.Find(item => item.Slot == slot);
        }
    }

    [Serializable]
    public sealed class ShopItemData
    {
        [SerializeField]
        ShopItemSlot slot;

        /// <summary>
        /// Undefined (0) shows no title.
        /// </summary>
        [SerializeField]
        LocalizedString formattedTitle;

        [SerializeField]
        int amount;

        [SerializeField]
        GameObject itemPrefab;

        [SerializeField]
        Sprite itemSprite;

        /// <summary>
        /// True for store items, whose price is the store's price string.
        /// </summary>
        [SerializeField]
        bool usesFormattedPrice;

        [SerializeField]
        CurrencyPrice price;

        public ShopItemSlot Slot { get { return slot; } }

        public LocalizedString FormattedTitle { get { return formattedTitle; } }

        public int Amount { get { return amount; } }

        public GameObject ItemPrefab { get { return itemPrefab; } }

        public Sprite ItemSprite { get { return itemSprite; } }

        public bool UsesFormattedPrice { get { return usesFormattedPrice; } }

        public CurrencyPrice Price { get { return price; } }
    }
}
