/*
 * Extension methods give localization keys, integers and dates a one-call route to localized text.
 * Each method reads the LocalizationManager from the current service container at the moment it
 * runs and returns that manager's result unchanged. Nothing is cached here, so whichever manager
 * is current at call time decides the string or the format.
 */
using System;
using Game.Services;

namespace Game.Localization
{
    public static class LocalizedStringExtensions
    {
        public static string Get(this LocalizedString key)
        {
            return Services.Services.Current.LocalizationManager.GetString(key);
        }
        
        public static string FormatAsOrdinalNumber(this int number)
        {
            return Services.Services.Current.LocalizationManager.FormatAsOrdinalNumber(number);
        }
        
        public static string FormatAsLargeNumber(this int number)
        {
            return Services.Services.Current.LocalizationManager.FormatLargeNumber(number);
        }

        public static string FormatAsShortDate(this DateTime dateTime)
        {
            return Services.Services.Current.LocalizationManager.FormatShortDate(dateTime);
        }

        public static string FormatAsMonthDayDate(this DateTime dateTime)
        {
            return Services.Services.Current.LocalizationManager.FormatMonthDayDate(dateTime);
        }
        
        public static string FormatAsMonthFullDate(this DateTime dateTime)
        {
            return Services.Services.Current.LocalizationManager.FormatMonthFullDate(dateTime);
        }
    }
}
