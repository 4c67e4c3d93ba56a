/*
 * Wraps a list of CardSlot entries, and Cards returns that same list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class LeagueUpUnlocks
    {
        [SerializeField] private List<CardSlot> cards;

        internal LeagueUpUnlocks(List<CardSlot> cards)
        {
            this.cards = cards;
        }

        public IList<CardSlot> Cards => cards;
    }
}
