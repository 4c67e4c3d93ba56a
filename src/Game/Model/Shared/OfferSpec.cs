/*
 * Describes one offer: a long id, a type string, an iapId string, an expiry held as a long, and
 * the currency and pack parts of the offer, all read through getters.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class OfferSpec
    {
        [SerializeField] private long offerId;
        [SerializeField] private string type;
        [SerializeField] private string iapId;
        /// <summary>
        /// Kept as a raw long. This class does not compare it to any clock, so expiry checks belong
        /// to its callers.
        /// </summary>
        [SerializeField] private long expires;
        [SerializeField] private OfferSpecCurrency currencyOffer;
        [SerializeField] private OfferSpecPack packOffer;

        /// <summary>
        /// Values are stored in parameter order with no validation, and nothing rejects a null
        /// offer part.
        /// </summary>
        internal OfferSpec(long offerId, string type, string iapId, long expires, OfferSpecCurrency currencyOffer, OfferSpecPack packOffer)
        {
            this.offerId = offerId;
            this.type = type;
            this.iapId = iapId;
            this.expires = expires;
            this.currencyOffer = currencyOffer;
            this.packOffer = packOffer;
        }

        public long OfferId => offerId;

        public string Type => type;

        public string IapId => iapId;

        public long Expires => expires;

        public OfferSpecCurrency CurrencyOffer => currencyOffer;

        public OfferSpecPack PackOffer => packOffer;
    }
}
