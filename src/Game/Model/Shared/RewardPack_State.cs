/*
 * Groups a currency value with lists of charm counts and card progress; RewardPack holds one as
 * its State.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class RewardPack_State
    {
        [SerializeField] private Currency currency;
        [SerializeField] private List<CharmCount> charms;
        [SerializeField] private List<CardProgress> cards;
        
        internal RewardPack_State(
            Currency currency,
            List<CharmCount> charms,
            List<CardProgress> cards
        )
        {
            this.currency = currency;
            this.charms = charms;
            this.cards = cards;
        }
        
        public Currency Currency => currency;
        /// <summary>
        /// Both getters return the stored lists themselves, so changes made through them alter this
        /// state.
        /// </summary>
        public IList<CharmCount> Charms => charms;
        public IList<CardProgress> Cards => cards;
    }
}
