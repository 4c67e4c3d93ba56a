/*
 * Serializable single-currency price built from a SingleCurrencyPrice: a positive gem amount wins,
 * otherwise the coin amount is used. With Gems 0 and Coins 500 the result is 500 coins; with both
 * positive only the gems are kept.
 */
using System;
using Game.Model.Shared;
using UnityEngine;

namespace Game.Model.Client
{
    [Serializable]
    public struct CurrencyPrice
    {
        [SerializeField]
        CurrencyType type;

        [SerializeField]
        int price;

        /// <summary>
        /// Private, so outside code builds prices only through CreateFrom or the default value.
        /// </summary>
        CurrencyPrice(CurrencyType type, int price)
        {
            this.type = type;
            this.price = price;
        }

        public CurrencyType Type { get { return type; } }

        public int Price { get { return price; } }

        public static CurrencyPrice CreateFrom(SingleCurrencyPrice price)
        {
            CurrencyPrice result;
            if (price.Gems > 0)
            {
                result = new CurrencyPrice(CurrencyType.Gems, price.Gems);
            }
            else
            {
                result = new CurrencyPrice(CurrencyType.Coins, price.Coins);
            }

            return result;
        }
    }
}
