/*
 * Identifies a game the player is in: the endpoint to reach, the game and player ids, and whether
 * the game is single-player. Unlike most sibling types, the class is not sealed.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public class ActiveGameInfo
	{
		[SerializeField] private string endpoint;
		[SerializeField] private long gameId;
		[SerializeField] private long playerId;
		[SerializeField] private bool singlePlayer;

		internal ActiveGameInfo(string endpoint,long gameId,long playerId,bool singlePlayer)
		{
			this.endpoint = endpoint;
			this.gameId = gameId;
			this.playerId = playerId;
			this.singlePlayer = singlePlayer;
		}
		public string Endpoint
		{
			get { return endpoint; }
		}
		public long GameId
		{
			get { return gameId; }
		}
		public long PlayerId
		{
			get { return playerId; }
		}
		public bool SinglePlayer
		{
			get { return singlePlayer; }
		}
	}
}
