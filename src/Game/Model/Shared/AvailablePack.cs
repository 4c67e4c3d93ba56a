/*
 * One pack for sale: its id, pack type, league and price as a Currency, all fixed after
 * construction.
 */
using UnityEngine;
using System;
using Game.Localization;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AvailablePack
	{
		[SerializeField]private long id;
		[SerializeField]private PackType type;
		[SerializeField]private LeagueId league;
		[SerializeField]private Currency price;

		internal AvailablePack(long id, PackType type, LeagueId league, Currency price)
		{
			this.id = id;
			this.type = type;
			this.league = league;
			this.price = price;
		}
		public long Id
		{
			get { return id; }
		}
		public PackType Type
		{
			get { return type; }
		}
		public LeagueId League
		{
			get { return league; }
		}
		public Currency Price
		{
			get { return price; }
		}
	}
}
