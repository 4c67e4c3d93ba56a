/*
 * Maps each of the three card rarities to a localized label, a localized card label, or a fixed
 * English name for analytics. Each method handles Common, Rare and Epic and throws
 * ArgumentOutOfRangeException for any other value, so a new rarity needs a case in all three.
 */
using System;
using Game.Localization;

namespace Game.Model.Client
{
    public static class CardRarityExtensions
    {
        public static LocalizedString ToLocalizedString(this CardRarity rarity)
        {
            switch (rarity)
            {
                case CardRarity.Common:
                    return LocalizedString.COMMON;
                case CardRarity.Rare:
                    return LocalizedString.RARE;
                case CardRarity.Epic:
                    return LocalizedString.EPIC;
                default:
                    // Passing the value makes the exception report which rarity had no mapping.
                    throw new ArgumentOutOfRangeException("rarity", rarity, null);
            }
        }

        public static LocalizedString ToLocalizedCardString(this CardRarity rarity)
        {
            switch (rarity)
            {
                case CardRarity.Common:
                    return LocalizedString.COMMON_CARD;
                case CardRarity.Rare:
                    return LocalizedString.RARE_CARD;
                case CardRarity.Epic:
                    return LocalizedString.EPIC_CARD;
                default:
                    throw new ArgumentOutOfRangeException("rarity", rarity, null);
            }
        }

        /// <summary>
        /// Returns fixed strings that do not depend on the display language, so analytics values
        /// stay the same in every language.
        /// </summary>
        public static string ToAnalyticsString(this CardRarity rarity)
        {
            switch (rarity)
            {
                case CardRarity.Common:
                    return "Common";
                case CardRarity.Rare:
                    return "Rare";
                case CardRarity.Epic:
                    return "Epic";
                default:
                    throw new ArgumentOutOfRangeException("rarity", rarity, null);
            }
        }
    }
}
