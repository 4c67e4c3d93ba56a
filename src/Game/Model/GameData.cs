using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Game.Model.Client;
using UnityEngine;

namespace Game.Model
{
    /// <summary>
    /// The static data asset: the eight data assets the model reads through SetGameData.
    /// </summary>
    [CreateAssetMenu]
    public sealed class GameData : ScriptableObject
    {
        public GameIcons GameIcons;

        public GameSounds GameSounds;

        public PowerupDataMap Powerups;

        public LeagueDataMap Leagues;

        public BundledAvatarMap Avatars;

        public MentorDataMap Mentors;

        public CardMap Cards;

        public ShopItems ShopItems;

        /// <summary>
        /// Reads the data file shipped in the assembly (Game/Data/GameData.json) into a new asset.
        /// No art ships with it: every sprite, clip and card prefab is one shared blank of its type.
        /// </summary>
        public static GameData Load()
        {
            var data = CreateInstance<GameData>();
            using (var stream = typeof(GameData).Assembly.GetManifestResourceStream("GameData.json"))
            using (var reader = new StreamReader(stream))
            {
                JsonUtility.FromJsonOverwrite(reader.ReadToEnd(), data);
            }
            FillArt(data, new Dictionary<Type, UnityEngine.Object>());
            return data;
        }

        static void FillArt(object target, IDictionary<Type, UnityEngine.Object> blanks)
        {
            foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var type = field.FieldType;
                var value = field.GetValue(target);
                var asset = type == typeof(Sprite) || type == typeof(AudioClip);
                if (value == null && (asset || typeof(Component).IsAssignableFrom(type)))
                {
                    if (!blanks.TryGetValue(type, out var blank))
                    {
                        blanks[type] = blank = asset ? (UnityEngine.Object) Activator.CreateInstance(type) : BlankPrefab(type);
                    }
                    field.SetValue(target, blank);
                }
                else if (value is ScriptableObject || value is IList && type.IsGenericType)
                {
                    foreach (var item in value as IList ?? new[] { value })
                    {
                        FillArt(item, blanks);
                    }
                }
            }
        }

        /// <summary>
        /// A component made as a scene makes one, under an inactive object that outlives scene
        /// loads, so it gets no messages; its copies are active.
        /// </summary>
        static Component BlankPrefab(Type type)
        {
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            DontDestroyOnLoad(prefabs);
            return EngineLoop.CreateSceneObject(type, component => component.transform.SetParent(prefabs.transform, false));
        }
    }
}
