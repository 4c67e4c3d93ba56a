using System;
using System.Collections.Generic;
using Game.Localization;
using Game.Model.Shared;
using UnityEngine;

namespace Game.Model.Client
{
    [CreateAssetMenu]
    public sealed class PowerupDataMap : ScriptableObject, IEnumMap<PowerupId, Powerup>
    {
        [SerializeField]
        List<PowerupData> powerups;

        readonly IDictionary<PowerupId, Powerup> powerupMap = new Dictionary<PowerupId, Powerup>();

        public bool Contains(int id) { return Contains((PowerupId) id); }

        public bool Contains(PowerupId id) { return powerupMap.ContainsKey(id); }

        public Powerup Get(int id) { return Get((PowerupId) id); }

        /// <summary>
        /// None (0) gives null, as the server's empty selection does. Any other unknown id throws
        /// KeyNotFoundException, as CardMap.Get does.
        /// </summary>
        public Powerup Get(PowerupId id)
        {
            return id == PowerupId.None ? null : powerupMap[id];
        }

        /// <summary>
        /// Wraps each entry in a new Powerup, so owned amounts start empty until the state is read.
        /// </summary>
        internal void OnLoad()
        {
            powerupMap.Clear();
            foreach (var data in powerups)
            {
                powerupMap.Add(data.Id, new Powerup(data));
            }
        }
    }

    /// <summary>
    /// The static part of a powerup. Its name key is the id plus 13 (PowerupHelp = 14 for id 1).
    /// </summary>
    [Serializable]
    public sealed class PowerupData
    {
        [SerializeField]
        PowerupId id;

        [SerializeField]
        Sprite sprite;

        public PowerupId Id { get { return id; } }

        public Sprite Sprite { get { return sprite; } }

        public LocalizedString NameLocalizationString { get { return (LocalizedString) ((int) id + 13); } }

        public string Name { get { return NameLocalizationString.Get(); } }
    }
}
