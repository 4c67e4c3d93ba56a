using Game.Model.Shared;

namespace Game.Model.Client
{
    /// <summary>
    /// The player's live profile on the client, updated in place from the server's profile and
    /// XP states. Level 0 means no profile has been read yet.
    /// </summary>
    public sealed class PlayerProfile
    {
        public PlayerProfile(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string Avatar { get; private set; }

        public int Level { get; private set; }

        public int Xp { get; private set; }

        public int XpLvlUp { get; private set; }

        public int CardsFound { get; private set; }

        public int CardsTotal { get; private set; }

        public LeagueId LeagueId { get; private set; }

        public LeagueId MaxLeagueId { get; private set; }

        public int Trophies { get; private set; }

        /// <summary>
        /// Whether the server has accepted the name, so the nickname popup need not ask for one.
        /// </summary>
        public bool IsNameValid { get; set; }

        public void Update(PlayerProfile_Base profile)
        {
            Name = profile.Name;
            Avatar = profile.Avatar;
            Level = profile.Level;
            Xp = profile.Xp;
            XpLvlUp = profile.XpLvlUp;
            CardsFound = profile.CardsFound;
            CardsTotal = profile.CardsTotal;
            LeagueId = profile.LeagueId;
            MaxLeagueId = profile.MaxLeagueId;
            Trophies = profile.Trophies;
        }

        public void Update(XpState xp)
        {
            Xp = xp.Xp;
            XpLvlUp = xp.XpNext;
            Level = xp.Level;
        }

        public void UpdateName(string name)
        {
            Name = name;
        }
    }
}
