/*
 * An asset whose inspector list of LeagueData is turned by OnLoad into a dictionary of League
 * wrappers keyed by id; Contains and Get only read that dictionary, so they find nothing until
 * OnLoad has run.
 */
using System;
using System.Collections.Generic;
using Game.Model.Shared;
using UnityEngine;

namespace Game.Model.Client
{
    [CreateAssetMenu]
    public sealed class LeagueDataMap : ScriptableObject, IEnumMap<LeagueId, League>
    {
        [SerializeField]
        List<LeagueData> leagues;

        readonly IDictionary<LeagueId, League> leagueMap = new Dictionary<LeagueId, League>();

        /// <summary>
        /// The int overloads cast straight to LeagueId with no range check, then use the typed
        /// lookup.
        /// </summary>
        public bool Contains(int id) { return Contains((LeagueId) id); }

        public bool Contains(LeagueId id) { return leagueMap.ContainsKey(id); }

        public League Get(int id) { return Get((LeagueId) id); }

        /// <summary>
        /// 0 means no league and gives null. Any other unknown id throws KeyNotFoundException.
        /// </summary>
        public League Get(LeagueId id)
        {
            return id == 0 ? null : leagueMap[id];
        }

        internal void OnLoad()
        {
            // Clearing first lets OnLoad run again without duplicate-key errors from the previous
            // load; two list entries with the same id still make Add throw ArgumentException.
            leagueMap.Clear();
            foreach (var data in leagues)
            {
                leagueMap.Add(data.Id, new League(data));
            }
        }
    }

    [Serializable]
    public sealed class LeagueData
    {
        [SerializeField]
        LeagueId id;

        [SerializeField]
        Sprite sprite;

        public LeagueId Id { get { return id; } }

        public Sprite Sprite { get { return sprite; } }
    }

    public sealed class League
    {
        public League(LeagueData data)
        {
            Data = data;
        }

        public LeagueData Data { get; private set; }
    }
}
