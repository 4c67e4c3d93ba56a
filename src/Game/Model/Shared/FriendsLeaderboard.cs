/*
 * Holds a rank number and the list of friends' entries, each a FriendsLeaderboardStatus. Players
 * returns the stored list itself, not a copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class FriendsLeaderboard
    {
        [SerializeField] private int rank;
        [SerializeField] private List<FriendsLeaderboardStatus> players;

        internal FriendsLeaderboard(int rank, List<FriendsLeaderboardStatus> players)
        {
            this.rank = rank;
            this.players = players;
        }

        public int Rank => rank;

        public IList<FriendsLeaderboardStatus> Players => players;
    }
}
