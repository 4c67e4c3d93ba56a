/*
 * Pairs a count with an ExternalReward. CompetitionRewardSummary keeps a list of these, with one
 * entry per amount.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class ExternalRewardAmount
    {
        [SerializeField] private int amount;
        [SerializeField] private ExternalReward type;

        internal ExternalRewardAmount(int amount, ExternalReward type)
        {
            this.amount = amount;
            this.type = type;
        }

        public int Amount => amount;

        public ExternalReward Type => type;
    }
}
