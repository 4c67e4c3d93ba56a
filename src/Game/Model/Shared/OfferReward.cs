/*
 * Defines three read-only reward shapes. OfferReward holds a currency reward and a pack reward,
 * OfferRewardCurrency pairs a currency value with a new currency value, and OfferRewardPack adds a
 * RewardPack between those two. CompetitionReward reuses the currency and pack shapes.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class OfferReward
    {
        [SerializeField] private OfferRewardCurrency currencyReward;
        [SerializeField] private OfferRewardPack packReward;

        internal OfferReward(OfferRewardCurrency currencyReward, OfferRewardPack packReward)
        {
            this.currencyReward = currencyReward;
            this.packReward = packReward;
        }

        public OfferRewardCurrency CurrencyReward => currencyReward;
        public OfferRewardPack PackReward => packReward;
    }

    [Serializable]
    public sealed class OfferRewardCurrency
    {
        [SerializeField] 
        private Currency currency;
        [SerializeField] 
        private Currency newCurrency;

        /// <summary>
        /// Both Currency references are stored as given. Because Currency.Update mutates in place,
        /// a later Update on either object shows through these getters.
        /// </summary>
        internal OfferRewardCurrency(Currency currency, Currency newCurrency)
        {
            this.currency = currency;
            this.newCurrency = newCurrency;
        }

        public Currency Currency => currency;
        public Currency NewCurrency => newCurrency;
    }

    [Serializable]
    public sealed class OfferRewardPack
    {
        [SerializeField] 
        private Currency currency;
        [SerializeField] 
        private RewardPack pack;
        [SerializeField] 
        private Currency newCurrency;

        /// <summary>
        /// The pack sits between the two Currency values in the argument list. All three references
        /// are stored without copying.
        /// </summary>
        internal OfferRewardPack(Currency currency, RewardPack pack, Currency newCurrency)
        {
            this.currency = currency;
            this.pack = pack;
            this.newCurrency = newCurrency;
        }

        public Currency Currency => currency;
        public RewardPack Pack => pack;
        public Currency NewCurrency => newCurrency;
    }
}
