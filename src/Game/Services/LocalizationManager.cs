using System;
using System.Collections.Generic;
using System.Globalization;
using Commons.Logging;
using Game.Localization;
using Game.Model.Client;
using Game.Settings;
using UnityEngine;

namespace Game.Services
{
	public sealed class LocalizationManager
	{
		private static readonly DebugLogger Log = Services.Current.DebugLogger;
		
		private readonly IDictionary<LocalizedString, string> fallbackDictionary = EnglishLocalization.Strings;
		private IDictionary<LocalizedString, string> currentDictionary;

		private CultureInfo formatProvider;

		private Func<int, string> ordinalNumberFormatter;

		public LocalizationManager()
		{
			this.formatProvider = new CultureInfo("en-GB");

			this.currentDictionary = EnglishLocalization.Strings;
			this.ordinalNumberFormatter = EnglishLocalization.FormatAsOrdinalNumber;
			this.DisplayLanguage = DisplayLanguage.English;
		}

		public CultureInfo FormatProvider
		{
			get { return this.formatProvider; }
		}

		public DisplayLanguage DisplayLanguage { get; private set; }

		public string GetString(LocalizedString key)
		{
			// A missing translation falls back to the English text in brackets so it stands out. A
			// key missing from English as well throws KeyNotFoundException.
			return this.currentDictionary.ContainsKey(key) ? this.currentDictionary[key] : "[" + this.fallbackDictionary[key] + "]";
		}

		/**
		 * Returns number from 0 to 3 indicating suffix of given number. 
		 * (0 = th, 1 = st, 2 = nd, 3 = rd)
		 * Note that it works the same in English and Turkish and other languages.
		 */
		public int GetOrdinalNumberModulo(int number)
		{
			// cannot use negative numbers as mod operator returns the same number in this case
			// e.g. -12 % 100 = -12, which breaks everything
			var mod100 = number % 100;
 
			// we have a special case for 11, 12, and 13, we return 0 because we want 'th'
			if (mod100 >= 11 && mod100 <= 19)
				return 0;
			
			// For 11 through 19 the method has already returned 0. For example, 112 gives 12 and
			// returns 0, while 122 gives 22, then 2, and returns 2.
			var mod10 = mod100 % 10;
			
			switch (mod10)
			{
				case 1:
					return 1;
				case 2:
					return 2;
				case 3:
					return 3;
				default:
					return 0;
			}
		}

		public string FormatAsOrdinalNumber(int number)
		{
			// English until LoadLanguage picks a language, as the constructor sets it.
			return this.ordinalNumberFormatter(number);
		}

		public string FormatLargeNumber(int number)
		{
			// For example, 1234567 formats as "1,234,567" under en-GB.
			return number.ToString("#,##0", this.formatProvider);
		}

		public string FormatShortDate(DateTime dateTime)
		{
			return dateTime.ToString("d", this.formatProvider);
		}

		/* It feels almost stupid that we have to express a time as month, day here, but this is what C# gives us */
		public string FormatMonthDayDate(DateTime dateTime)
		{
			// "M" is the month-day pattern, for example "5 March" under en-GB.
			return dateTime.ToString("M", this.formatProvider);
		}

		public string FormatMonthFullDate(DateTime dateTime)
		{
			return dateTime.ToString("D", this.formatProvider);
		}

		public void LoadLanguage(DisplayLanguage language)
		{
			switch (language)
			{
				case DisplayLanguage.Turkish:
					this.LoadTurkish();
					break;
				default:
					this.LoadEnglish();
					break;
			}
		}

		private void LoadEnglish()
		{
			this.formatProvider = new CultureInfo("en-GB");
			this.currentDictionary = EnglishLocalization.Strings;
			this.ordinalNumberFormatter = EnglishLocalization.FormatAsOrdinalNumber;
			this.DisplayLanguage = DisplayLanguage.English;

			// The REST client sends the language choice with every request, so server text matches
			// the UI.
			Services.Current.RESTManager.Client.CustomHeaders[HttpHeaders.ACCEPT_LANGUAGE] = "en";
			// Saved as 1 for English and 2 for Turkish; the code that reads this setting back must
			// use the same numbers.
			PlayerPrefs.SetInt(PlayerPreferences.DisplayLanguage, 1);
			PlayerPrefs.Save();
		}

		private void LoadTurkish()
		{
			// Turkish text still uses en-GB number and date formats.
			this.formatProvider = new CultureInfo("en-GB");
			this.currentDictionary = TurkishLocalization.Strings;
			this.ordinalNumberFormatter = TurkishLocalization.FormatAsOrdinalNumber;
			this.DisplayLanguage = DisplayLanguage.Turkish;

			Services.Current.RESTManager.Client.CustomHeaders[HttpHeaders.ACCEPT_LANGUAGE] = "tr";
			PlayerPrefs.SetInt(PlayerPreferences.DisplayLanguage, 2);
			PlayerPrefs.Save();
		}

		private void WarnOnMissingLocalizations()
		{
			foreach (var pair in EnglishLocalization.Strings)
			{
				if (!TurkishLocalization.Strings.ContainsKey(pair.Key))
				{
				}
			}
		}
	}
}
