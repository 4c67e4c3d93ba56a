/*
 * Holds one rank's competition reward as coins, gems, a pack type, an external reward and a team
 * leader reward string. Values come from the internal constructor or from Unity's serializer
 * writing the private fields, and Exists tells whether any part of the reward is set.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Shared) Class over one Competition Reward.
    /// </summary>
    [Serializable]
    public sealed class CompetitionRankRewardSpecification
    {
        [SerializeField] private int coins;
        [SerializeField] private int gems;
        [SerializeField] private PackType pack;
        [SerializeField] private ExternalReward externalReward;
        [SerializeField] private string teamLeaderReward;

        internal CompetitionRankRewardSpecification(int coins, int gems, PackType pack, ExternalReward externalReward,
            string teamLeaderReward)
        {
            this.coins = coins;
            this.gems = gems;
            this.pack = pack;
            this.externalReward = externalReward;
            this.teamLeaderReward = teamLeaderReward;
        }

        public int Coins => coins;

        public int Gems => gems;

        public PackType Pack => pack;

        public ExternalReward ExternalReward => externalReward;

        public string TeamLeaderReward => teamLeaderReward;

        /// <summary>
        /// Returns true once any one part is set: coins or gems above zero, a pack other than
        /// PackType.Empty, an external reward whose Type is not None, or a non-empty team leader
        /// string. For example 0 coins, 0 gems, PackType.Empty, a None external reward and "" give
        /// false. ExternalReward must be non-null when coins, gems and pack are all unset, because
        /// its Type is read in that case.
        /// </summary>
        public bool Exists()
        {
            return Gems > 0
                   || Coins > 0
                   || Pack != PackType.Empty
                   || ExternalReward.Type != ExternalRewardType.None
                   || TeamLeaderReward != null && !string.IsNullOrEmpty(TeamLeaderReward);
        }
        
    }
}
