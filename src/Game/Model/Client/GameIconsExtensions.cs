/*
 * Maps pack types, categories, reward types and reward-name strings to Sprite icons held by the
 * shared game model. Every lookup goes through Services.Services.Current.GameModel.GameIcons on
 * each call, and nothing is cached, so the locator and game model must be set up before any method
 * runs. All the methods are extension methods, so callers write forms such as
 * packType.GetSprite(). Values that have no icon return null. Enum values outside the listed cases
 * throw ArgumentOutOfRangeException, while the string overload returns null for any name it does
 * not match.
 */
using System;
using Game.Model.Shared;
using Game.Services;
using UnityEngine;


namespace Game.Model.Client
{
    public static class GameIconsExtensions
    {
        /// <summary>
        /// Returns the full-size pack icon. Empty returns null, so callers must handle a missing
        /// sprite, for example by hiding the image.
        /// </summary>
        public static Sprite GetSprite( this PackType packType )
        {
            switch ( packType )
            {
                case PackType.Empty:
                    return null;
                
                case PackType.Free:
                    return Services.Services.Current.GameModel.GameIcons.FreePack;
                
                case PackType.Daily:
                    return Services.Services.Current.GameModel.GameIcons.DailyPack;
                
                case PackType.Common:
                    return Services.Services.Current.GameModel.GameIcons.CommonPack;
                
                case PackType.Rare:
                    return Services.Services.Current.GameModel.GameIcons.RarePack;
                
                case PackType.Epic:
                    return Services.Services.Current.GameModel.GameIcons.EpicPack;
                    
                // An integer cast to PackType that matches no member reaches this branch and
                // throws instead of returning null, and so would a new member with no case here.
                default:
                    throw new ArgumentOutOfRangeException( nameof( packType ), packType, "Invalid PackType value" );
            }
        }
        
        
        /// <summary>
        /// Each of the six categories reads its own field, and there is no null case. A valid
        /// Category therefore returns whatever the icon set holds for that field, which can still
        /// be null if that field was never assigned.
        /// </summary>
        public static Sprite GetSprite( this Category category )
        {
            switch ( category )
            {
                case Category.Players:
                    return Services.Services.Current.GameModel.GameIcons.PlayersCategory;
                
                case Category.Coaches:
                    return Services.Services.Current.GameModel.GameIcons.CoachesCategory;
                
                case Category.Matches:
                    return Services.Services.Current.GameModel.GameIcons.MatchesCategory;
                
                case Category.Trophies:
                    return Services.Services.Current.GameModel.GameIcons.TrophiesCategory;
                
                case Category.Club:
                    return Services.Services.Current.GameModel.GameIcons.ClubCategory;
                
                case Category.Fans:
                    return Services.Services.Current.GameModel.GameIcons.FansCategory;
                    
                default:
                    throw new ArgumentOutOfRangeException( nameof( category ), category, "Invalid Category value" );
            }
        }


        /// <summary>
        /// Only Common, Rare and Epic have small reward icons, and Empty, Free and Daily all return
        /// null. GetSprite behaves differently and gives Free and Daily full-size icons, so the
        /// same pack may have a large icon but no small one.
        /// </summary>
        public static Sprite GetRewardSmallSprite( this PackType packType )
        {
            switch ( packType )
            {
                case PackType.Empty:
                    return null;
                
                case PackType.Free:
                    return null;

                case PackType.Daily:
                    return null;

                case PackType.Common:
                    return Services.Services.Current.GameModel.GameIcons.RewardSmallCommonPack;
                
                case PackType.Rare:
                    return Services.Services.Current.GameModel.GameIcons.RewardSmallRarePack;
                
                case PackType.Epic:
                    return Services.Services.Current.GameModel.GameIcons.RewardSmallEpicPack;
                    
                default:
                    throw new ArgumentOutOfRangeException( nameof( packType ), packType, "Invalid PackType value" );
            }
        }


        /// <summary>
        /// Full-size reward icon, where None returns null. The enum names do not always match the
        /// field names: the stone value reads RewardMessageStone, so a field cannot be found from
        /// the enum name alone.
        /// </summary>
        public static Sprite GetRewardSprite( this ExternalRewardType exernalRewardType )
        {
            switch ( exernalRewardType )
            {
                case ExternalRewardType.None:
                    return null;
                
                case ExternalRewardType.Ball:
                    return Services.Services.Current.GameModel.GameIcons.RewardBall;
                
                case ExternalRewardType.Shirt:
                    return Services.Services.Current.GameModel.GameIcons.RewardShirt;
                
                case ExternalRewardType.SignedBall:
                    return Services.Services.Current.GameModel.GameIcons.RewardSignedBall;
                
                case ExternalRewardType.SignedShirt:
                    return Services.Services.Current.GameModel.GameIcons.RewardSignedShirt;
                
                case ExternalRewardType.AnfieldStone:
                    return Services.Services.Current.GameModel.GameIcons.RewardMessageStone;
                    
                default:
                    throw new ArgumentOutOfRangeException( "externalRewardType", exernalRewardType, "Invalid ExternalRewardType value" );
            }
        }
        
        /// <summary>
        /// Returns the single shared multi-reward icon for every value, None included. The argument
        /// only lets this be called on a reward type.
        /// </summary>
        public static Sprite GetMultiRewardSprite( this ExternalRewardType exernalRewardType )
        {
            return Services.Services.Current.GameModel.GameIcons.RewardMulti;
        }

        /// <summary>
        /// Same cases as GetRewardSprite, but each reads the small variant of the field.
        /// </summary>
        public static Sprite GetRewardSmallSprite( this ExternalRewardType exernalRewardType )
        {
            switch ( exernalRewardType )
            {
                case ExternalRewardType.None:
                    return null;
                
                case ExternalRewardType.Ball:      
                     return Services.Services.Current.GameModel.GameIcons.RewardSmallBall;
                
                case ExternalRewardType.Shirt:
                    return Services.Services.Current.GameModel.GameIcons.RewardSmallShirt;
                
                case ExternalRewardType.SignedBall:
                    return Services.Services.Current.GameModel.GameIcons.RewardSmallSignedBall;
                
                case ExternalRewardType.SignedShirt:
                    return Services.Services.Current.GameModel.GameIcons.RewardSmallSignedShirt;
                
                case ExternalRewardType.AnfieldStone:
                    return Services.Services.Current.GameModel.GameIcons.RewardSmallMessageStone;
                    
                default:
                    throw new ArgumentOutOfRangeException( "externalRewardType", exernalRewardType, "Invalid ExternalRewardType value" );
            }
        }

        /// <summary>
        /// Compares the string with ordinal, case-sensitive Equals against two fixed reward names.
        /// Text that differs only in letter case does not match. A null string throws
        /// NullReferenceException, because Equals is called on the string itself.
        /// </summary>
        public static Sprite GetRewardSmallSprite( this string competitionTeamLeaderReward )
        {
            if( competitionTeamLeaderReward.Equals( "FowlerSignedCard" ) )
            {
                return Services.Services.Current.GameModel.GameIcons.RewardSmallSignedCardFowler;
            }
            else if( competitionTeamLeaderReward.Equals( "McmanamanSignedCard" ) )
            {
                return Services.Services.Current.GameModel.GameIcons.RewardSmallSignedCardMcmanaman;
            }

            // Any unmatched name, including an empty string, ends here without an error.
            return null;
        }
    }
}
