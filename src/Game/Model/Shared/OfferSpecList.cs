/*
 * Wraps the list of OfferSpec. Unlike the other list wrappers here, Offers is typed as List rather
 * than IList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class OfferSpecList
    {
        [SerializeField] private List<OfferSpec> offers;

        internal OfferSpecList(List<OfferSpec> offers)
        {
            this.offers = offers;
        }

        public List<OfferSpec> Offers => offers;
    }
}
