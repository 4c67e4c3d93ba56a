/*
 * Names one past leaderboard season by numeric id and name, as one element of
 * HistoricLeaderboard.Seasons.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class HistoricLeaderboardDescriptor
    {
        [SerializeField] private int id;
        [SerializeField] private string name;

        internal HistoricLeaderboardDescriptor(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int Id => id;

        public string Name => name;
    }
}
