/*
 * Pairs a competition team with its score and a winning flag for one leaderboard entry; besides
 * Unity serialization of the private fields, only the internal constructor sets them.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class CompetitionLeaderboardTeamScore
    {
        [SerializeField] private CompetitionTeam team;
        [SerializeField] private int score;
        [SerializeField] private bool winningTeam;

        internal CompetitionLeaderboardTeamScore(CompetitionTeam team, int score, bool winningTeam)
        {
            this.team = team;
            this.score = score;
            this.winningTeam = winningTeam;
        }

        public CompetitionTeam Team {
            get { return team; }
        }

        public int Score {
            get { return score; }
        }

        public bool WinningTeam {
            get { return winningTeam; }
        }
    }
}
