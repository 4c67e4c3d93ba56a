/*
 * Summarizes how a season ended for the player: final position, trophies and legendary trophies
 * before and after, a name and an offer-pack reward. SeasonState holds one and drops it when both
 * ordinary trophy counts are zero.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class SeasonState_SeasonEnding
    {
        [SerializeField] private int position;
        [SerializeField] private int trophiesOld;
        [SerializeField] private int trophiesNew;
        /// <summary>
        /// The legendary pair lists new before old, the reverse of the ordinary trophy pair. The
        /// constructor follows the same order, so those arguments go new first, then old.
        /// </summary>
        [SerializeField] private int legendaryTrophiesNew;
        [SerializeField] private int legendaryTrophiesOld;
        [SerializeField] private string name;
        [SerializeField] private OfferSpecPack reward;
        
        internal SeasonState_SeasonEnding(
            int position,
            int trophiesOld,
            int trophiesNew,
            int legendaryTrophiesNew,
            int legendaryTrophiesOld,
            string name,
            OfferSpecPack reward
        )
        {
            this.position = position;
            this.trophiesOld = trophiesOld;
            this.trophiesNew = trophiesNew;
            this.legendaryTrophiesNew = legendaryTrophiesNew;
            this.legendaryTrophiesOld = legendaryTrophiesOld;
            this.name = name;
            this.reward = reward;
        }
        
        public int Position => position;
        /// <summary>
        /// SeasonState reads TrophiesOld and TrophiesNew to decide whether to keep this summary at
        /// all.
        /// </summary>
        public int TrophiesOld => trophiesOld;
        public int TrophiesNew => trophiesNew;
        public int LegendaryTrophiesNew => legendaryTrophiesNew;
        public int LegendaryTrophiesOld => legendaryTrophiesOld;
        public string Name => name;
        public OfferSpecPack Reward => reward;
    }
}
