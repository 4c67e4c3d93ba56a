/*
 * An asset whose inspector list of MentorData is indexed by id in OnLoad; unlike the league map it
 * stores each entry itself, so Get hands back the same serialized instance the list holds, and
 * lookups find nothing before OnLoad has run.
 */
using System;
using System.Collections.Generic;
using Game.Localization;
using Game.Model.Shared;
using UnityEngine;

namespace Game.Model.Client
{
    [CreateAssetMenu]
    public sealed class MentorDataMap : ScriptableObject, IEnumMap<MentorId, MentorData>
    {
        [SerializeField]
        List<MentorData> mentors;

        readonly IDictionary<MentorId, MentorData> mentorMap = new Dictionary<MentorId, MentorData>();

        public bool Contains(int id) { return Contains((MentorId) id); }

        public bool Contains(MentorId id) { return mentorMap.ContainsKey(id); }

        public MentorData Get(int id) { return Get((MentorId) id); }

        /// <summary>
        /// 0 means no mentor and gives null. Any other unknown id throws KeyNotFoundException.
        /// </summary>
        public MentorData Get(MentorId id)
        {
            return id == 0 ? null : mentorMap[id];
        }

        internal void OnLoad()
        {
            mentorMap.Clear();
            // Clearing first makes a repeated OnLoad rebuild the map; a duplicate id in the list
            // makes Add throw ArgumentException and stops the load partway, leaving the earlier
            // entries in place.
            foreach (var data in mentors)
            {
                mentorMap.Add(data.Id, data);
            }
        }
    }

    /// <summary>
    /// A mentor's look and bonuses. Its name and description keys are 10000 and 11000 plus the id;
    /// the stat values are percents.
    /// </summary>
    [Serializable]
    public sealed class MentorData
    {
        [SerializeField]
        MentorId id;

        [SerializeField]
        Sprite sprite;

        /// <summary>
        /// The two stats are paired by position: stat1Value belongs to stat1Type and stat2Value to
        /// stat2Type.
        /// </summary>
        [SerializeField]
        MentorStatType stat1Type;

        [SerializeField]
        int stat1Value;

        [SerializeField]
        MentorStatType stat2Type;

        [SerializeField]
        int stat2Value;

        public MentorId Id { get { return id; } }

        public Sprite Sprite { get { return sprite; } }

        /// <summary>
        /// The key is recomputed and looked up on every read, with nothing cached; for example, id
        /// 3 reads key 10003.
        /// </summary>
        public string Name { get { return ((LocalizedString) (10000 + (int) id)).Get(); } }

        public string Description { get { return ((LocalizedString) (11000 + (int) id)).Get(); } }

        public MentorStatType Stat1Type { get { return stat1Type; } }

        public int Stat1Value { get { return stat1Value; } }

        public MentorStatType Stat2Type { get { return stat2Type; } }

        public int Stat2Value { get { return stat2Value; } }
    }
}
