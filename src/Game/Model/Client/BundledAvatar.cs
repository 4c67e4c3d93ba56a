/*
 * Serializable pairing of an avatar URI string with its sprite, filled by Unity serialization and
 * read-only in code.
 */
using System;
using UnityEngine;

namespace Game.Model.Client
{
    [Serializable]
    public sealed class BundledAvatar
    {
        [SerializeField]
        string uri;

        [SerializeField]
        Sprite sprite;

        public string Uri
        {
            get
            {
                return uri;
            }
        }

        public Sprite Sprite
        {
            get
            {
                return sprite;
            }
        }
    }
}
