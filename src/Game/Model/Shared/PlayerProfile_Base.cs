/*
 * Holds the summary profile of a player: name, avatar, level, experience toward the next level,
 * card collection progress, current and best league, and trophy count. State keeps this type as
 * its profile. PlayerProfile_Full repeats these fields and adds more, but the two types keep
 * separate fields and share no base.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class PlayerProfile_Base
    {
        [SerializeField] private string name;
        [SerializeField] private string avatar;
        [SerializeField] private int level;
        [SerializeField] private int xp;
        /// <summary>
        /// Stored beside xp exactly as received; nothing here relates the two values or derives one
        /// from the other.
        /// </summary>
        [SerializeField] private int xpLvlUp;
        [SerializeField] private int cardsFound;
        [SerializeField] private int cardsTotal;
        [SerializeField] private LeagueId leagueId;
        [SerializeField] private LeagueId maxLeagueId;
        [SerializeField] private int trophies;

        /// <summary>
        /// Ten arguments set the ten fields in matching order, with no range or null checks.
        /// </summary>
        internal PlayerProfile_Base(
            string name,
            string avatar,
            int level,
            int xp,
            int xpLvlUp,
            int cardsFound,
            int cardsTotal,
            LeagueId leagueId,
            LeagueId maxLeagueId,
            int trophies)
        {
            this.name = name;
            this.avatar = avatar;
            this.level = level;
            this.xp = xp;
            this.xpLvlUp = xpLvlUp;
            this.cardsFound = cardsFound;
            this.cardsTotal = cardsTotal;
            this.leagueId = leagueId;
            this.maxLeagueId = maxLeagueId;
            this.trophies = trophies;
        }
        
        public string Name => name;
        public string Avatar => avatar;
        public int Level => level;
        public int Xp => xp;
        public int XpLvlUp => xpLvlUp;
        public int CardsFound => cardsFound;
        public int CardsTotal => cardsTotal;
        public LeagueId LeagueId => leagueId;
        public LeagueId MaxLeagueId => maxLeagueId;
        public int Trophies => trophies;
    }
}
