/*
 * Holds a rank number with two lists of PlayerRank, top and neighbours, and CountryLeaderboard
 * wraps one of these. Both list getters return the stored lists, so edits made through them change
 * this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class Leaderboard
    {
        [SerializeField] private int rank;
        [SerializeField] private List<PlayerRank> top;
        [SerializeField] private List<PlayerRank> neighbours;

        internal Leaderboard(int rank, List<PlayerRank> top, List<PlayerRank> neighbours)
        {
            this.rank = rank;
            this.top = top;
            this.neighbours = neighbours;
        }

        public int Rank => rank;

        public IList<PlayerRank> Top => top;

        public IList<PlayerRank> Neighbours => neighbours;
    }
}
