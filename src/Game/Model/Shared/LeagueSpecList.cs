/*
 * Wraps a list of LeagueSpec in its own serializable type. Leagues returns that same list, not a
 * copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class LeagueSpecList
    {
        [SerializeField] private List<LeagueSpec> leagues;

        internal LeagueSpecList(List<LeagueSpec> leagues)
        {
            this.leagues = leagues;
        }

        public IList<LeagueSpec> Leagues => leagues;
    }
}
