/*
 * A ScriptableObject asset that only holds AudioClip references, read through GameData's
 * GameSounds field; it has no methods or logic, so everything done with a clip happens in the
 * scripts that read these fields.
 */
using UnityEngine;

namespace Game.Model.Client
{
    /// <summary>
    /// The sound clips the scripts play, assigned in the inspector like GameIcons' sprites. The
    /// names are spelled as the scripts spell them (CoindFound, SplashSceen).
    /// </summary>
    public class GameSounds : ScriptableObject
    {
        /// <summary>
        /// Header attributes only label groups in the inspector; Unity serializes by field name, so
        /// moving a field to another group keeps its assigned clip, while renaming a field leaves
        /// existing assets with that clip unassigned.
        /// </summary>
        [Header("Quiz")]
        public AudioClip AssistRemoveOne;
        public AudioClip AssistRemoveTwo;
        public AudioClip AssistSecondChance;
        public AudioClip AttackBlackout;
        public AudioClip AttackFreeze;
        public AudioClip AttackRushLeft;
        public AudioClip AttackRushRight;
        public AudioClip CorrectAnswer;
        public AudioClip CountDownLastSecond;
        public AudioClip DefenseDuplicate;
        public AudioClip DefenseMirror;
        public AudioClip DefenseProtect;
        public AudioClip LeaveQueueButton;
        public AudioClip MatchFound;
        public AudioClip NoAnswer;
        public AudioClip WrongAnswer;
        public AudioClip CoreMusic;

        [Header("Pack opening")]
        public AudioClip PackTearing;
        public AudioClip CoindFound;
        public AudioClip GemsFound;
        public AudioClip PowerUpFound;
        public AudioClip CommonFound;
        public AudioClip RareFound;
        public AudioClip EpicFound;
        public AudioClip CardXpGain;

        [Header("Menus")]
        public AudioClip MainMenuMusic;
        public AudioClip PlayButton;
        public AudioClip NavMenuButton;
        public AudioClip SplashSceen;
        public AudioClip MentorSelect;
        public AudioClip PowerupSelect;
        public AudioClip LevelUp;
        public AudioClip XpGain;
        public AudioClip LeagueUp;
        public AudioClip Won;
        public AudioClip Lost;
        public AudioClip Draw;
        /// <summary>
        /// The numbered fields are separate clips with no array or index behind them; code picks
        /// each one by its own field name.
        /// </summary>
        public AudioClip ClaimReward1;
        public AudioClip ClaimReward2;
        public AudioClip ClaimReward3;
        public AudioClip StoreGold1;
        public AudioClip StoreGold2;
        public AudioClip StoreGold3;
        public AudioClip UpgradeCardCommon;
        public AudioClip UpgradeCardRare;
        public AudioClip UpgradeCardEpic;
    }
}
