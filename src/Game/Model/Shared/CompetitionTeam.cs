/*
 * Read-only description of one competition team: a numeric id, a name and an abbreviation, set by
 * the internal constructor or by Unity's serializer.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    /// <summary>
    /// (Shared) Class over one competition team.
    /// </summary>
    [Serializable]
    public sealed class CompetitionTeam
    {
        [SerializeField] private int id;
        [SerializeField] private string name;
        [SerializeField] private string abbreviation;

        internal CompetitionTeam(int id, string name, string abbreviation)
        {
            this.id = id;
            this.name = name;
            this.abbreviation = abbreviation;
        }

        public int Id => id;

        public string Name => name;

        public string Abbreviation => abbreviation;
    }
}
