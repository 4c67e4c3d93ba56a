/*
 * Holds one row of a competition ranking: position, player identity, level, amount, team, a reward
 * specification and a double-gems flag. The private fields can be serialized by Unity. The
 * internal constructor sets them once and getters only read them, so no member of the type changes
 * a row after it is built.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class PlayerCompetitionRank
    {
        [SerializeField] private int rank;
        [SerializeField] private string name;
        [SerializeField] private int level;
        [SerializeField] private string avatar;
        [SerializeField] private string profileId;
        [SerializeField] private int amount;
        [SerializeField] private CompetitionRankRewardSpecification reward;
        [SerializeField] private int team;
        [SerializeField] private bool doubleGems;
        
        /// <summary>
        /// Arguments map one to one onto the fields of the same name, in declaration order. No
        /// value is checked, so null strings or negative numbers are stored as given.
        /// </summary>
        internal PlayerCompetitionRank(
            int rank,
            string name,
            int level,
            string avatar,
            string profileId,
            int amount,
            CompetitionRankRewardSpecification reward,
            int team,
            bool doubleGems
        )
        {
            this.rank = rank;
            this.name = name;
            this.level = level;
            this.avatar = avatar;
            this.profileId = profileId;
            this.amount = amount;
            this.reward = reward;
            this.team = team;
            this.doubleGems = doubleGems;
        }

        public int Rank => rank;
        public string Name => name;
        public int Level => level;
        public string Avatar => avatar;
        public string ProfileId => profileId;
        public int Amount => amount;
        public CompetitionRankRewardSpecification Reward => reward;
        public int Team => team;
        public bool DoubleGems => doubleGems;
    }
}
