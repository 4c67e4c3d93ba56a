/*
 * Wraps an array of Country. Countries returns that same array, so writes to its elements change
 * this object.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class ListCountry
    {
        [SerializeField] private Country[] countries;

        internal ListCountry(Country[] countries)
        {
            this.countries = countries;
        }

        public Country[] Countries => countries;
    }
}
