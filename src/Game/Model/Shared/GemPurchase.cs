/*
 * Records a gem purchase as four integers: coins, gems, awarded gems and an offer index. Nothing
 * here relates these values to each other or checks their ranges, and they are stored exactly as
 * passed to the internal constructor.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class GemPurchase
    {
        [SerializeField] private int coins;
        [SerializeField] private int gems;
        [SerializeField] private int awardedGems;
        [SerializeField] private int offerIndex;

        internal GemPurchase(int coins, int gems, int awardedGems, int offerIndex)
        {
            this.coins = coins;
            this.gems = gems;
            this.awardedGems = awardedGems;
            this.offerIndex = offerIndex;
        }

        public int Coins => coins;

        public int Gems => gems;

        public int AwardedGems => awardedGems;

        public int OfferIndex => offerIndex;
    }
}
