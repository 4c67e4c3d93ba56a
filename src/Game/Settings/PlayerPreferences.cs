/*
 * Keys for values stored in player preferences, kept as constants so reads and writes use the same
 * string.
 */
namespace Game.Settings
{
    public static class PlayerPreferences
    {
        public const string AppToken = "AppToken";
        /// <summary>
        /// AppToken and DevAppToken are separate keys, so both tokens can be stored at once.
        /// </summary>
        public const string DevAppToken = "DevAppToken";
        public const string TutorialStep = "TutorialStep";
        public const string TutorialState = "TutorialState";
        public const string DisplayLanguage = "DisplayLanguage";
        public const string LastLeaderboardsIndex = "LastLeaderboardsIndex";
        /// <summary>
        /// Notification keys use the N_ prefix, so their stored names differ from the constant
        /// names.
        /// </summary>
        public const string NotificationPlayReminder = "N_PlayReminder";
        public const string NotificationPackAvailable = "N_PackAvailable";
        public const string NotificationOfferExpiresIn24Hours = "N_OfferExpiresIn24Hours";
        /// <summary>
        /// Four pack slots, each with its own key, numbered 1 to 4.
        /// </summary>
        public const string NotificationPackSlot1 = "N_PackSlot1";
        public const string NotificationPackSlot2 = "N_PackSlot2";
        public const string NotificationPackSlot3 = "N_PackSlot3";
        public const string NotificationPackSlot4 = "N_PackSlot4";
        public const string SoundOn = "SoundOn";
        public const string MusicOn = "MusicOn";
        public const string RulesSeen = "RulesSeen";
        public const string PlayerIdentifier = "PlayerIdentifier";
    }
}
