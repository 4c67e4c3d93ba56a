/*
 * Holds the current season's end time, name, trophy cap and an optional season-ending summary. The
 * constructor drops a summary whose old and new trophy counts are both zero, and
 * RemoveSeasonEnding clears it on demand. Validate rebuilds an instance through the constructor,
 * so the same rule also applies to one whose fields were set without it.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class SeasonState
    {
        [SerializeField] private long endsOn;
        [SerializeField] private string seasonName;
        [SerializeField] private int trophyCap;
        [SerializeField] private SeasonState_SeasonEnding seasonEnding;
        
        /// <summary>
        /// The argument order puts seasonEnding before seasonName, unlike the field order.
        /// </summary>
        internal SeasonState(long endsOn, SeasonState_SeasonEnding seasonEnding, string seasonName, int trophyCap)
        {
            this.endsOn = endsOn;
            this.seasonEnding = seasonEnding;
            this.seasonName = seasonName;
            this.trophyCap = trophyCap;
            
            // A summary with TrophiesOld 0 and TrophiesNew 0 counts as absent, so SeasonEnding
            // returns null. If either is nonzero, for example 0 and 15, the summary is kept.
            if (seasonEnding != null && seasonEnding.TrophiesOld == 0 && seasonEnding.TrophiesNew == 0)
            {
                this.seasonEnding = null;
            }
        }
        
        public long EndsOn => endsOn;
        public string SeasonName => seasonName;
        public int TrophyCap => trophyCap;
        public SeasonState_SeasonEnding SeasonEnding => seasonEnding;

        public void RemoveSeasonEnding()
        {
            seasonEnding = null;
        }

        /// <summary>
        /// Returns a new instance and leaves the argument unchanged; a null state throws
        /// NullReferenceException.
        /// </summary>
        public static SeasonState Validate(SeasonState state) =>
            new SeasonState(state.EndsOn, state.SeasonEnding, state.SeasonName, state.TrophyCap);
    }
}
