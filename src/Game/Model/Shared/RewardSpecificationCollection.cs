/*
 * Keeps three lists of reward specifications, one each for common, rare and epic packs, each
 * indexed by league. GetRewardSpecification picks the list by pack type and the entry by league
 * value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class RewardSpecificationCollection
    {
        [SerializeField] private List<RewardSpecification> common;
        [SerializeField] private List<RewardSpecification> rare;
        [SerializeField] private List<RewardSpecification> epic;
        
        public RewardSpecificationCollection(
            List<RewardSpecification> common,
            List<RewardSpecification> rare,
            List<RewardSpecification> epic
        )
        {
            this.common = common;
            this.rare = rare;
            this.epic = epic;
        }
        
        public IList<RewardSpecification> Common => common;
        public IList<RewardSpecification> Rare => rare;
        public IList<RewardSpecification> Epic => epic;

        /// <summary>
        /// Epic and Rare use their own lists, and every other pack type falls back to common. The
        /// index is the league's numeric value minus one, so a league worth 1 reads entry 0 and one
        /// worth 3 reads entry 2. A value of 0, or one above the list's count, throws
        /// ArgumentOutOfRangeException from the List indexer.
        /// </summary>
        public RewardSpecification GetRewardSpecification(PackType packType, LeagueId leagueId) =>
            packType switch
            {
                PackType.Epic => epic[(int)leagueId - 1],
                PackType.Rare => rare[(int)leagueId - 1],
                _ => common[(int)leagueId - 1],
            };
    }
}
