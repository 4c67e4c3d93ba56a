/*
 * Describes what a pack of one PackType contains: coin and gem ranges as min and max pairs, and
 * counts of cards, epics, rares, charms and powerups. Unlike most types here, the class is not
 * sealed.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public class PackInfo
    {
        [SerializeField] private PackType type;
        /// <summary>
        /// Each range is a min and max pair stored as given. Nothing here checks that min is at
        /// most max or that any count is non-negative.
        /// </summary>
        [SerializeField] private int coinsMin;
        [SerializeField] private int coinsMax;
        [SerializeField] private int gemsMin;
        [SerializeField] private int gemsMax;
        /// <summary>
        /// Cards, epics and rares are separate counts, and this class does not say whether epics
        /// and rares are included in cards.
        /// </summary>
        [SerializeField] private int cards;
        [SerializeField] private int epics;
        [SerializeField] private int rares;
        [SerializeField] private int charms;
        [SerializeField] private int powerups;

        internal PackInfo(PackType type, int coinsMin, int coinsMax, int gemsMin, int gemsMax, int cards, int epics,
            int rares, int charms, int powerups)
        {
            this.type = type;
            this.coinsMin = coinsMin;
            this.coinsMax = coinsMax;
            this.gemsMin = gemsMin;
            this.gemsMax = gemsMax;
            this.cards = cards;
            this.epics = epics;
            this.rares = rares;
            this.charms = charms;
            this.powerups = powerups;
        }

        public PackType Type => type;

        public int CoinsMin => coinsMin;

        public int CoinsMax => coinsMax;

        public int GemsMin => gemsMin;

        public int GemsMax => gemsMax;

        public int Cards => cards;

        public int Epics => epics;

        public int Rares => rares;

        public int Charms => charms;

        public int Powerups => powerups;
    }
}
