/*
 * Pairs a LeagueId with a trophy count. Online and LeagueSpecList both carry lists of these.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class LeagueSpec
    {
        [SerializeField] private LeagueId leagueId;
        [SerializeField] private int trophies;

        internal LeagueSpec(LeagueId leagueId, int trophies)
        {
            this.leagueId = leagueId;
            this.trophies = trophies;
        }

        public LeagueId LeagueId => leagueId;

        public int Trophies => trophies;
    }
}
