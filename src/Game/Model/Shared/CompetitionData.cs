/*
 * One competition's state: id, type, start, end and claim times, entry fee, whether the player has
 * entered or claimed, the teams and the player's team, and its leaderboard. Every value is
 * read-only after construction or deserialization.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class CompetitionData
	{
		[SerializeField] private int id;
		[SerializeField] private CompetitionType type;
		/// <summary>
		/// Not set by the constructor; only deserialization fills it, so a constructed instance
		/// leaves it null.
		/// </summary>
		[SerializeField] private CompetitionRewardSummary rewardPool;
		[SerializeField] private long startTime;
		[SerializeField] private long endTime;
		/// <summary>
		/// Likewise not set by the constructor, so a constructed instance reports 0.
		/// </summary>
		[SerializeField] private long claimTime;
		[SerializeField] private bool canJoinAfterStart;
		[SerializeField] private Currency entryFee;
		[SerializeField] private bool entered;
		[SerializeField] private bool claimed;
		[SerializeField] private CompetitionTeam[] teams;
		[SerializeField] private int memberOfTeam;

		[SerializeField] private CompetitionLeaderboard leaderboard;

		/// <summary>
		/// The parameter order differs from the field order. JsonUtility matches fields by name, so
		/// only direct callers of this constructor depend on the order.
		/// </summary>
		internal CompetitionData(int id, CompetitionType type, long startTime, long endTime, CompetitionLeaderboard leaderboard, Currency entryFee, bool entered, bool claimed, bool canJoinAfterStart, CompetitionTeam[] teams, int memberOfTeam)
		{
			this.id = id;
			this.type = type;
			this.startTime = startTime;
			this.endTime = endTime;
			this.leaderboard = leaderboard;
			this.entryFee = entryFee;
			this.entered = entered;
			this.claimed = claimed;
			this.canJoinAfterStart = canJoinAfterStart;
			this.teams = teams;
			this.memberOfTeam = memberOfTeam;
		}

		public int Id
		{
			get { return id; }
		}

		public CompetitionType Type
		{
			get { return type; }
		}

		public CompetitionRewardSummary RewardPool
		{
			get { return rewardPool; }
		}

		public long StartTime
		{
			get { return startTime; }
		}

		public long EndTime
		{
			get { return endTime; }
		}

		public long ClaimTime
		{
			get { return claimTime; }
		}

		public bool CanJoinAfterStart
		{
			get { return canJoinAfterStart; }
		}

		public Currency EntryFee
		{
			get { return entryFee; }
		}

		public bool Entered
		{
			get { return entered; }
		}

		public bool Claimed
		{
			get { return claimed; }
		}

		public CompetitionTeam[] Teams
		{
			get { return teams; }
		}

		public int MemberOfTeam
		{
			get { return memberOfTeam; }
		}

		public CompetitionLeaderboard Leaderboard
		{
			get { return leaderboard; }
		}
	}
}
