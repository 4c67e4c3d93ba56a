/*
 * Maps a PackType to a localized name, a localized pack name, or a fixed analytics string. All
 * three mappings handle only Common, Rare and Epic.
 */
using System;
using Game.Localization;

namespace Game.Model.Shared
{
    public static class PackTypeExtensions
    {
        /// <summary>
        /// Returns COMMON, RARE or EPIC for the three pack types. Any other value, PackType.Empty
        /// included, throws ArgumentOutOfRangeException naming the argument and its value.
        /// </summary>
        public static LocalizedString ToLocalizedString(this PackType packType)
        {
            switch (packType)
            {
                case PackType.Common:
                    return LocalizedString.COMMON;
                case PackType.Rare:
                    return LocalizedString.RARE;
                case PackType.Epic:
                    return LocalizedString.EPIC;
                default:
                    throw new ArgumentOutOfRangeException(nameof(packType), packType, null);
            }
        }

        /// <summary>
        /// Covers the same three cases as ToLocalizedString but picks the pack strings, so Rare
        /// gives RARE_PACK. Other values throw in the same way.
        /// </summary>
        public static LocalizedString ToLocalizedPackString(this PackType packType)
        {
            switch (packType)
            {
                case PackType.Common:
                    return LocalizedString.COMMON_PACK;
                case PackType.Rare:
                    return LocalizedString.RARE_PACK;
                case PackType.Epic:
                    return LocalizedString.EPIC_PACK;
                default:
                    throw new ArgumentOutOfRangeException(nameof(packType), packType, null);
            }
        }
        
        /// <summary>
        /// Returns fixed English names that do not go through localization, so the strings sent to
        /// analytics do not depend on language. Empty and any other value throw.
        /// </summary>
        public static string ToAnalyticsString(this PackType packType)
        {
            switch (packType)
            {
                case PackType.Common:
                    return "Common";
                case PackType.Rare:
                    return "Rare";
                case PackType.Epic:
                    return "Epic";
                default:
                    throw new ArgumentOutOfRangeException(nameof(packType), packType, null);
            }
        }
        
    }
}
