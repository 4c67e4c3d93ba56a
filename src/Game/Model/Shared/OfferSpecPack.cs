/*
 * Forms the pack part of an OfferSpec: a Currency paired with the PackType of the pack, both
 * stored as given.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class OfferSpecPack
    {
        [SerializeField] private Currency currency;
        [SerializeField] private PackType pack;

        internal OfferSpecPack(Currency currency, PackType pack)
        {
            this.currency = currency;
            this.pack = pack;
        }

        public Currency Currency => currency;
        public PackType Pack => pack;
    }
}
