/*
 * Lists past seasons as HistoricLeaderboardDescriptor entries of id and name. Seasons hands out
 * the stored list itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class HistoricLeaderboard
    {
        [SerializeField] private List<HistoricLeaderboardDescriptor> seasons;

        internal HistoricLeaderboard(List<HistoricLeaderboardDescriptor> seasons)
        {
            this.seasons = seasons;
        }

        public IList<HistoricLeaderboardDescriptor> Seasons => seasons;
    }
}
