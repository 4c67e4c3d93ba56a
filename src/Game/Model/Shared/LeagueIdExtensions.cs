using Game.Localization;

namespace Game.Model.Shared
{
    public static class LeagueIdExtensions
    {
        /// <summary>
        /// A league's name key is its id plus 6: TutorialLeague 1 gives TUTORIAL_LEAGUE 7.
        /// </summary>
        public static LocalizedString ToLocalizedString(this LeagueId leagueId)
        {
            return (LocalizedString) ((int) leagueId + 6);
        }
    }
}
