/*
 * A card's progress as sent: how many copies are held, how many are required, level, league, a max
 * flag, and coin and XP amounts. Count is the only value that can change after construction.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class CardProgress
	{
		[SerializeField] private int id;
		[SerializeField] private int count;
		[SerializeField] private int required;
		[SerializeField] private int level;
		[SerializeField] private int league;
		[SerializeField] private bool max;
		[SerializeField] private int coins;
		[SerializeField] private int xpReward;

		internal CardProgress(int id, int count, int required, int level, int league, bool max, int coins, int xpReward)
		{
			this.id = id;
			this.count = count;
			this.required = required;
			this.level = level;
			this.league = league;
			this.max = max;
			this.coins = coins;
			this.xpReward = xpReward;
		}
		public int Id
		{
			get { return id; }
		}
		public int Count
		{
			get { return count; }
		}
		public int Required
		{
			get { return required; }
		}
		public int Level
		{
			get { return level; }
		}
		public int League
		{
			get { return league; }
		}
		public bool Max
		{
			get { return max; }
		}
		public int Coins
		{
			get { return coins; }
		}
		public int XpReward
		{
			get { return xpReward; }
		}
		/// <summary>
		/// Replaces the count with the given total rather than adding to it. Required, Level and
		/// Max are not recomputed.
		/// </summary>
		public void UpdateCount (int count)
		{
			this.count = count;
		}
	}
}
