/*
 * Holds one opponent's name, avatar and score from a played game as a read-only record. Unity
 * serializes the three private fields, and the getters expose them.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class PlayedGameResults_Opponent
    {
        [SerializeField] private string name;
        [SerializeField] private string avatar;
        [SerializeField] private int score;
        
        /// <summary>
        /// Internal, so only code in this assembly can build one; each argument is stored as given,
        /// without checks.
        /// </summary>
        internal PlayedGameResults_Opponent(
            string name,
            string avatar,
            int score
        )
        {
            this.name = name;
            this.avatar = avatar;
            this.score = score;
        }
        
        public string Name => name;
        public string Avatar => avatar;
        public int Score => score;
    }
}
