/*
 * Holds one leaderboard row: position, trophy count, name, level, avatar and profile id. All are
 * read-only after the internal constructor sets them.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class PlayerRank
    {
        [SerializeField] private int rank;
        [SerializeField] private int trophies;
        [SerializeField] private string name;
        [SerializeField] private int level;
        [SerializeField] private string avatar;
        [SerializeField] private string profileId;
        
        /// <summary>
        /// The argument order puts rank and trophies before name, unlike PlayerCompetitionRank,
        /// which puts name second, so callers must match this order.
        /// </summary>
        internal PlayerRank(
            int rank,
            int trophies,
            string name,
            int level,
            string avatar,
            string profileId
        )
        {
            this.rank = rank;
            this.trophies = trophies;
            this.name = name;
            this.level = level;
            this.avatar = avatar;
            this.profileId = profileId;
        }
        
        public int Rank => rank;
        public int Trophies => trophies;
        public string Name => name;
        public int Level => level;
        public string Avatar => avatar;
        public string ProfileId => profileId;
    }
}
