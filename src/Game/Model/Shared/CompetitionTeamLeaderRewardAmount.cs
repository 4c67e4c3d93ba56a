/*
 * Pairs a count with a type string for the team leader reward, the shape CompetitionRewardSummary
 * uses for its TeamLeadersRewards value.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Shared) Class over team leader rewards.
    /// </summary>
    [Serializable]
    public sealed class CompetitionTeamLeaderRewardAmount
    {
        [SerializeField] private int amount;
        [SerializeField] private string type;

        internal CompetitionTeamLeaderRewardAmount(int amount, string type)
        {
            this.amount = amount;
            this.type = type;
        }

        public int Amount => amount;

        public string Type => type;
    }
}
