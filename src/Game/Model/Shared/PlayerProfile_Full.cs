/*
 * Holds the detailed profile of a player: the fields of PlayerProfile_Base plus best trophy count,
 * join month and year, win counts, country, legendary trophies, and current and previous season
 * rank. The internal constructor sets each value once and a getter reads it. No method changes a
 * value later, so a newer profile needs a new instance.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class PlayerProfile_Full
    {
        [SerializeField] private string name;
        [SerializeField] private string avatar;
        [SerializeField] private int level;
        [SerializeField] private int xp;
        [SerializeField] private int xpLvlUp;
        [SerializeField] private int cardsFound;
        [SerializeField] private int cardsTotal;
        [SerializeField] private LeagueId leagueId;
        [SerializeField] private LeagueId maxLeagueId;
        [SerializeField] private int trophies;
        /// <summary>
        /// Best trophy count, kept apart from trophies; the constructor does not check that it is
        /// at least as large.
        /// </summary>
        [SerializeField] private int maxTrophies;
        /// <summary>
        /// The join date is split into two ints rather than a date type. Month and year are stored
        /// without range checks.
        /// </summary>
        [SerializeField] private int joinedMonth;
        [SerializeField] private int joinedYear;
        /// <summary>
        /// wins and perfectWins are separate counters, and nothing here ties perfectWins to be at
        /// most wins.
        /// </summary>
        [SerializeField] private int wins;
        [SerializeField] private int perfectWins;
        [SerializeField] private Country country;
        [SerializeField] private int legendaryTrophies;
        /// <summary>
        /// rank and previousSeasonRank are plain ints stored as given; this type gives no special
        /// meaning to zero or negative values.
        /// </summary>
        [SerializeField] private int rank;
        [SerializeField] private int previousSeasonRank;
        
        /// <summary>
        /// Nineteen arguments in field order. The first ten match PlayerProfile_Base's constructor
        /// in order and type.
        /// </summary>
        internal PlayerProfile_Full(
            string name,
            string avatar,
            int level,
            int xp,
            int xpLvlUp,
            int cardsFound,
            int cardsTotal,
            LeagueId leagueId,
            LeagueId maxLeagueId,
            int trophies,
            int maxTrophies,
            int joinedMonth,
            int joinedYear,
            int wins,
            int perfectWins,
            Country country,
            int legendaryTrophies,
            int rank,
            int previousSeasonRank)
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
            this.maxTrophies = maxTrophies;
            this.joinedMonth = joinedMonth;
            this.joinedYear = joinedYear;
            this.wins = wins;
            this.perfectWins = perfectWins;
            this.country = country;
            this.legendaryTrophies = legendaryTrophies;
            this.rank = rank;
            this.previousSeasonRank = previousSeasonRank;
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
        public int MaxTrophies => maxTrophies;
        public int JoinedMonth => joinedMonth;
        public int JoinedYear => joinedYear;
        public int Wins => wins;
        public int PerfectWins => perfectWins;
        public Country Country => country;
        public int LegendaryTrophies => legendaryTrophies;
        public int Rank => rank;
        public int PreviousSeasonRank => previousSeasonRank;
    }
}
