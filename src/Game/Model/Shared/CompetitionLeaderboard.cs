/*
 * Carries one competition leaderboard snapshot: a rank, a top list, a neighbours list and team
 * scores. The private fields are marked for Unity serialization, so either the serializer or the
 * internal constructor can fill them, and getters without setters expose them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class CompetitionLeaderboard
    {
        [SerializeField] private int rank;
        [SerializeField] private List<PlayerCompetitionRank> top;
        [SerializeField] private List<PlayerCompetitionRank> neighbours;
        [SerializeField] private CompetitionLeaderboardTeamScore[] teams;

        /// <summary>
        /// Keeps the passed lists and array by reference, with no copying or null checks, so later
        /// edits by the caller show through the getters.
        /// </summary>
        internal CompetitionLeaderboard(
            int rank,
            List<PlayerCompetitionRank> top,
            List<PlayerCompetitionRank> neighbours,
            CompetitionLeaderboardTeamScore[] teams)
        {
            this.rank = rank;
            this.top = top;
            this.neighbours = neighbours;
            this.teams = teams;
        }

        public int Rank {
            get { return rank; }
        }

        public IList<PlayerCompetitionRank> Top {
            get { return top; }
        }

        public IList<PlayerCompetitionRank> Neighbours {
            get { return neighbours; }
        }

        public CompetitionLeaderboardTeamScore[] Teams {
            get { return teams; }
        }
    }
}
