/*
 * Stores card texts per display language, in one dictionary for English and one for Turkish, under
 * a combined key of card id times 1000 plus level. GetMissingLevels, Contains and Get read through
 * that key, and both Set overloads write through it. Any language other than Turkish falls back to
 * the English dictionary.
 */
using System;
using System.Collections.Generic;
using Commons.Unity;
using UnityEngine;

namespace Game.Model.Client
{
    [Serializable]
    public sealed class CardStrings
    {
        [SerializeField]
        Dictionary<int, string> english;

        [SerializeField]
        Dictionary<int, string> turkish;

        public CardStrings()
        {
            this.english = new Dictionary<int, string>();
            this.turkish = new Dictionary<int, string>();
        }

        /// <summary>
        /// Returns the levels from 1 to maxLevel inclusive that have no text; an empty list means
        /// all are present, and a maxLevel below 1 also gives an empty list.
        /// </summary>
        public List<int> GetMissingLevels(DisplayLanguage language, int cardId, int maxLevel)
        {
            IDictionary<int, string> texts = GetDictionaryForLanguage(language);
            var missingLevels = new List<int>();

            for (int level = 1; level <= maxLevel; level++)
            {
                // Card 9101 at level 3 gives key 9101003; keys stay distinct only while the level
                // is below 1000.
                var strKey = cardId * 1000 + level;
                if (!texts.ContainsKey(strKey))
                {
                    missingLevels.Add(level);
                }
            }

            return missingLevels;
        }

        public bool Contains(DisplayLanguage language, int cardId, int level)
        {
            int strKey = cardId * 1000 + level;
            return this.GetDictionaryForLanguage(language).ContainsKey(strKey);
        }

        public string Get(DisplayLanguage language, int cardId, int level)
        {
            int strKey = cardId * 1000 + level;
            // Throws KeyNotFoundException when the text is missing; check with Contains first.
            return this.GetDictionaryForLanguage(language)[strKey];
        }

        /// <summary>
        /// List position 0 becomes level 1, so the list must be ordered by level.
        /// </summary>
        public void Set(DisplayLanguage language, int cardId, List<string> strings)
        {
            for (int index = 0; index < strings.Count; index++)
            {
                int level = index + 1;
                Set(language, cardId, level, strings[index]);
            }
        }

        public void Set(DisplayLanguage language, int cardId, int level, string s)
        {
            int strKey = cardId * 1000 + level;
            var langDict = GetDictionaryForLanguage(language);
            langDict.AddOrUpdate(strKey, s);
        }

        public void Clear(DisplayLanguage language)
        {
            GetDictionaryForLanguage(language).Clear();
        }

        public void ClearAll()
        {
            this.english.Clear();
            this.turkish.Clear();
        }

        IDictionary<int, string> GetDictionaryForLanguage(DisplayLanguage language)
        {
            switch (language)
            {
                case DisplayLanguage.English:
                    return english;
                case DisplayLanguage.Turkish:
                    return turkish;
                // Unknown languages read and write the English texts.
                default:
                    return english;
            }
        }
    }
}
