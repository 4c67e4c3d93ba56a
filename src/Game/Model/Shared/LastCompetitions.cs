/*
 * Holds two CompetitionData values under the names Last and Previous, set together by the internal
 * constructor. Nothing here orders or compares the two.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Shared) Class over a special set of competition.
    /// </summary>
    [Serializable]
    public sealed class LastCompetitions
    {
        [SerializeField] private CompetitionData last;
        [SerializeField] private CompetitionData previous;

        internal LastCompetitions(CompetitionData last, CompetitionData previous)
        {
            this.last = last;
            this.previous = previous;
        }

        public CompetitionData Last => last;

        public CompetitionData Previous => previous;
    }
}
