/*
 * Pairs a Country with a Leaderboard of ranks, both exposed through getters over Unity-serialized
 * fields.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class CountryLeaderboard
    {
        [SerializeField] private Country country;
        [SerializeField] private Leaderboard leaderboard;

        internal CountryLeaderboard(Leaderboard leaderboard)
        {
            this.leaderboard = leaderboard;
        }

        public Country Country => country;

        public Leaderboard Leaderboard => leaderboard;
    }
}
