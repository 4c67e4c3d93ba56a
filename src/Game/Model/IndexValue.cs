using System;
using UnityEngine;

namespace Game.Model
{
    /// <summary>
    /// Reads only the index key of a pack slot's JSON, to find the slot to overwrite.
    /// </summary>
    [Serializable]
    public sealed class IndexValue
    {
        [SerializeField]
        int index;

        public int Index { get { return index; } }
    }
}
