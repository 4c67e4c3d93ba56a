/*
 * Describes one country by code, flag icon and name strings. ListCountry holds an array of these
 * and CountryLeaderboard refers to one.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class Country
    {
        [SerializeField] private string code;
        [SerializeField] private string flagIcon;
        [SerializeField] private string name;

        internal Country(string code, string flagIcon, string name)
        {
            this.code = code;
            this.flagIcon = flagIcon;
            this.name = name;
        }

        public string Code => code;

        public string FlagIcon => flagIcon;

        public string Name => name;
    }
}
