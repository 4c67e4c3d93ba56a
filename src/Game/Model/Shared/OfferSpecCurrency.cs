/*
 * Wraps one Currency as the currency part of an OfferSpec, storing the reference as given.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class OfferSpecCurrency
    {
        [SerializeField] private Currency currency;

        internal OfferSpecCurrency(Currency currency)
        {
            this.currency = currency;
        }

        public Currency Currency => currency;
    }
}
