/*
 * Numbers two competition goals: Wins is 1 and PerfectWins is 2.
 */
using System;

namespace Game.Model.Shared
{
    [Serializable]
	public enum CompetitionType
	{
		Wins = 1,
		PerfectWins = 2
	}
}
