/*
 * Holds the totals of all rewards: coin and gem counts, per-type pack and external reward amounts,
 * a physical rewards flag and a team leader reward amount, each read through a getter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Shared) Class over all rewards.
    /// </summary>
    [Serializable]
    public sealed class CompetitionRewardSummary
    {
        [SerializeField] private int coins;
        [SerializeField] private int gems;
        [SerializeField] private List<PackAmount> packs;
        [SerializeField] private List<ExternalRewardAmount> externalRewards;
        [SerializeField] private bool hasPhysicalRewards;
        [SerializeField] private CompetitionTeamLeaderRewardAmount teamLeadersRewards;

        internal CompetitionRewardSummary(int coins, int gems, List<PackAmount> packs, List<ExternalRewardAmount> externalRewards,
            CompetitionTeamLeaderRewardAmount teamLeadersRewards)
        {
            this.coins = coins;
            this.gems = gems;
            // The two lists are kept by reference, and Packs and ExternalRewards return those same
            // lists. A change made through either the caller's list or the getter is therefore
            // seen on both sides.
            this.packs = packs;
            this.externalRewards = externalRewards;
            this.teamLeadersRewards = teamLeadersRewards;
        }

        public int Coins => coins;

        public int Gems => gems;

        public IList<PackAmount> Packs => packs;

        public IList<ExternalRewardAmount> ExternalRewards => externalRewards;

        public bool HasPhysicalRewards => hasPhysicalRewards;

        public CompetitionTeamLeaderRewardAmount TeamLeadersRewards => teamLeadersRewards;
    }
}
