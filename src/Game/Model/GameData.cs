using Game.Model.Client;
using UnityEngine;

namespace Game.Model
{
    /// <summary>
    /// The static data asset: the eight data assets the model reads through SetGameData.
    /// </summary>
    [CreateAssetMenu]
    public sealed class GameData : ScriptableObject
    {
        public GameIcons GameIcons;

        public GameSounds GameSounds;

        public PowerupDataMap Powerups;

        public LeagueDataMap Leagues;

        public BundledAvatarMap Avatars;

        public MentorDataMap Mentors;

        public CardMap Cards;

        public ShopItems ShopItems;
    }
}
