/*
 * Holds two serializable snapshots of player progression: trophies with their league and league-up
 * unlocks, and XP with the next threshold, level and level-up unlocks. Values are set only through
 * the internal constructors and exposed read-only.
 */
using System;

namespace Game.Model.Shared
{
	[Serializable]
	public sealed class TrophiesState
	{
		public int Trophies => trophies;
		public LeagueId League => league;
		public LeagueUpUnlocks Unlocks { get { return unlocks; } }


		/// <summary>
		/// Private fields carry SerializeField so Unity's serializer can store them despite having
		/// no setters.
		/// </summary>
		[UnityEngine.SerializeField] int trophies;
		[UnityEngine.SerializeField] LeagueId league;
		[UnityEngine.SerializeField] LeagueUpUnlocks unlocks;


		internal TrophiesState(int trophies, LeagueId league, LeagueUpUnlocks unlocks)
		{
			this.trophies = trophies;
			this.league = league;
			this.unlocks = unlocks;
		}
	}

	[Serializable]
	public sealed class XpState
	{
		public int Xp => xp;
		public int XpNext => xpNext;
		public int Level => level;
		public LevelUpUnlocks Unlocks { get { return unlocks; } }


		[UnityEngine.SerializeField] int xp;
		[UnityEngine.SerializeField] int xpNext;
		[UnityEngine.SerializeField] int level;
		[UnityEngine.SerializeField] LevelUpUnlocks unlocks;


		internal XpState(int xp, int xpNext, int level, LevelUpUnlocks unlocks)
		{
			this.xp = xp;
			this.xpNext = xpNext;
			this.level = level;
			this.unlocks = unlocks;
		}
	}
}
