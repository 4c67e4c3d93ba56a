/*
 * Asset that turns its serialized list of bundled avatars into a lookup from URI to sprite. OnLoad
 * must run before Get; until then, and for any unknown URI, Get returns null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model.Client
{
    [CreateAssetMenu]
    public sealed class BundledAvatarMap : ScriptableObject
    {
        [SerializeField]
        List<BundledAvatar> bundledAvatars;

        readonly IDictionary<string, Sprite> avatarMap = new Dictionary<string, Sprite>();

        public Sprite Get(string avatarUri)
        {
            return this.avatarMap.ContainsKey(avatarUri) ? this.avatarMap[avatarUri] : null;
        }

        internal void OnLoad()
        {
            avatarMap.Clear();
            foreach (var bundledAvatar in bundledAvatars)
            {
                // Dictionary.Add throws on a repeated URI, so each URI may appear only once in the
                // list.
                avatarMap.Add(bundledAvatar.Uri, bundledAvatar.Sprite);
            }
        }
    }
}
