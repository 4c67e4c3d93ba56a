/*
 * Groups the three parts of one competition reward, an external reward, a currency reward and a
 * pack reward, as read-only properties over Unity-serialized fields.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Shared) Class over one Competition Reward.
    /// </summary>
    [Serializable]
    public sealed class CompetitionReward
    {
        [SerializeField] private ExternalReward externalReward;
        [SerializeField] private OfferRewardCurrency currencyReward;
        [SerializeField] private OfferRewardPack packReward;

        /// <summary>
        /// All three references are stored as passed, and nothing here rejects a null part.
        /// </summary>
        internal CompetitionReward(ExternalReward externalReward, OfferRewardCurrency currencyReward,
            OfferRewardPack packReward)
        {
            this.externalReward = externalReward;
            this.currencyReward = currencyReward;
            this.packReward = packReward;
        }

        public ExternalReward ExternalReward => externalReward;
        public OfferRewardCurrency CurrencyReward => currencyReward;
        public OfferRewardPack PackReward => packReward;
    }
}
