/*
 * Bundles every leaderboard from one response; GameModel stores it inside a VersionedData keyed by
 * string. Global, legendary and previous-season use the plain Leaderboard type, while country,
 * friends and past seasons each have their own type.
 */
using UnityEngine;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AllLeaderboards
	{
		[SerializeField] private Leaderboard global;
		[SerializeField] private CountryLeaderboard country;
		[SerializeField] private FriendsLeaderboard friends;
		[SerializeField] private Leaderboard legendary;
		/// <summary>
		/// Holds earlier seasons as a HistoricLeaderboard, separate from the single previousSeason
		/// board.
		/// </summary>
		[SerializeField] private HistoricLeaderboard pastSeasons;
		[SerializeField] private Leaderboard previousSeason;

		internal AllLeaderboards(Leaderboard global, CountryLeaderboard country, FriendsLeaderboard friends, Leaderboard legendary, HistoricLeaderboard pastSeasons, Leaderboard previousSeason)
		{
			this.global = global;
			this.country = country;
			this.friends = friends;
			this.legendary = legendary;
			this.pastSeasons = pastSeasons;
			this.previousSeason = previousSeason;
		}

		public Leaderboard Global
		{
			get { return global; }
		}

		public CountryLeaderboard Country
		{
			get { return country; }
		}

		public FriendsLeaderboard Friends
		{
			get { return friends; }
		}

		public Leaderboard Legendary
		{
			get { return legendary; }
		}

		public HistoricLeaderboard PastSeasons
		{
			get { return pastSeasons; }
		}

		public Leaderboard PreviousSeason
		{
			get { return previousSeason; }
		}
	}
}
