/*
 * Asset holding sprite references for currencies, the XP badge, pack types, card categories and
 * rewards in large and small sizes, all assigned in the Unity inspector. CurrencyTypeExtensions
 * reads the two currency sprites from it through the current GameModel.
 */
using UnityEngine;

namespace Game.Model.Client
{
    public class GameIcons : ScriptableObject
    {
        public Sprite CurrencyCoins;

        public Sprite CurrencyGems;

        public Sprite XpBadge;

        /// <summary>
        /// Header only groups the fields that follow under a label in the inspector; it does not
        /// change serialization or field names.
        /// </summary>
        [Header("Packs")]
        public Sprite FreePack;

        public Sprite DailyPack;

        public Sprite CommonPack;

        public Sprite RarePack;

        public Sprite EpicPack;

        [Header("Categories")]
        public Sprite PlayersCategory;

        public Sprite CoachesCategory;

        public Sprite MatchesCategory;

        public Sprite TrophiesCategory;

        public Sprite ClubCategory;

        public Sprite FansCategory;

        [Header("Rewards")]
        public Sprite RewardBall;

        public Sprite RewardShirt;

        public Sprite RewardSignedBall;

        public Sprite RewardSignedShirt;

        public Sprite RewardMessageStone;

        public Sprite RewardMulti;

        [Header("Rewards Small")]
        public Sprite RewardSmallBall;

        public Sprite RewardSmallShirt;

        public Sprite RewardSmallSignedBall;

        public Sprite RewardSmallSignedShirt;

        public Sprite RewardSmallMessageStone;

        public Sprite RewardSmallCommonPack;

        public Sprite RewardSmallRarePack;

        public Sprite RewardSmallEpicPack;

        public Sprite RewardSmallGems;

        public Sprite RewardSmallSignedCardFowler;

        public Sprite RewardSmallSignedCardMcmanaman;
    }
}
