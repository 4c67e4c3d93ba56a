/*
 * Wraps one PlayerRank with an online flag, as the element type of FriendsLeaderboard.Players.
 * Both values are fixed at construction.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class FriendsLeaderboardStatus
    {
        [SerializeField] private bool online;
        [SerializeField] private PlayerRank player;

        internal FriendsLeaderboardStatus(bool online, PlayerRank player)
        {
            this.online = online;
            this.player = player;
        }

        public bool Online => online;

        public PlayerRank Player => player;
    }
}
