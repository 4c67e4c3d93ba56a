/*
 * Maps each of the six card categories to a localized label and to a fixed sort position, from 1
 * for Players through 6 for Fans.
 */
using System;
using Game.Localization;

namespace Game.Model.Client
{
    public static class CategoryExtensions
    {
        public static LocalizedString ToLocalizedString(this Category category)
        {
            switch (category)
            {
                case Category.Players:
                    return LocalizedString.PLAYERS;
                case Category.Coaches:
                    return LocalizedString.COACHES;
                case Category.Trophies:
                    return LocalizedString.TROPHIES;
                case Category.Matches:
                    return LocalizedString.MATCHES;
                case Category.Club:
                    return LocalizedString.CLUB;
                case Category.Fans:
                    return LocalizedString.FANS;
                default:
                    // Unknown categories throw here, whereas GetSortOrder gives them a value
                    // instead.
                    throw new ArgumentOutOfRangeException("category", category, null);
            }
        }

        public static int GetSortOrder(this Category category)
        {
            switch (category)
            {
                case Category.Players:
                    return 1;
                case Category.Coaches:
                    return 2;
                case Category.Trophies:
                    return 3;
                case Category.Matches:
                    return 4;
                case Category.Club:
                    return 5;
                case Category.Fans:
                    return 6;
                default:
                    // Any unlisted category gets 0 and so sorts ahead of all known categories in
                    // ascending order.
                    return 0;
            }
        }
    }
}
