/*
 * Holds a profile offered when profiles conflict: a selection token, name, avatar, level,
 * experience, cards, league and trophies, plus a currency value. Its profile fields mirror
 * PlayerProfile_Base without maxLeagueId, with selectionToken and currency added.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class ProfileInConflict
    {
        [SerializeField] private string selectionToken;
        /// <summary>
        /// currency is not a constructor argument, so an instance made through the constructor
        /// leaves it at its default value; only serialization fills it.
        /// </summary>
        [SerializeField] private Currency currency;
        [SerializeField] private string name;
        [SerializeField] private string avatar;
        [SerializeField] private int level;
        [SerializeField] private int xp;
        [SerializeField] private int xpLvlUp;
        [SerializeField] private int cardsFound;
        [SerializeField] private int cardsTotal;
        [SerializeField] private LeagueId leagueId;
        [SerializeField] private int trophies;

        /// <summary>
        /// Ten arguments: selectionToken comes first, then the profile fields in
        /// PlayerProfile_Base's order without maxLeagueId.
        /// </summary>
        internal ProfileInConflict(
            string selectionToken,
            string name,
            string avatar,
            int level,
            int xp,
            int xpLvlUp,
            int cardsFound,
            int cardsTotal,
            LeagueId leagueId,
            int trophies)
        {
            this.selectionToken = selectionToken;
            this.name = name;
            this.avatar = avatar;
            this.level = level;
            this.xp = xp;
            this.xpLvlUp = xpLvlUp;
            this.cardsFound = cardsFound;
            this.cardsTotal = cardsTotal;
            this.leagueId = leagueId;
            this.trophies = trophies;
        }
        
        public string SelectionToken => selectionToken;
        public Currency Currency => currency;
        public string Name => name;
        public string Avatar => avatar;
        public int Level => level;
        public int Xp => xp;
        public int XpLvlUp => xpLvlUp;
        public int CardsFound => cardsFound;
        public int CardsTotal => cardsTotal;
        public LeagueId LeagueId => leagueId;
        public int Trophies => trophies;
    }
}
