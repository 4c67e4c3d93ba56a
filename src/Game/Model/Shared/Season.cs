/*
 * Holds a season's code, flag icon and name as read-only strings set by the internal constructor.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class Season
    {
        [SerializeField] private string code;
        [SerializeField] private string flagIcon;
        [SerializeField] private string name;

        /// <summary>
        /// The arguments go to the fields in order; none is checked for null.
        /// </summary>
        internal Season(string code, string flagIcon, string name)
        {
            this.code = code;
            this.flagIcon = flagIcon;
            this.name = name;
        }

        public string Code => code;
        public string FlagIcon => flagIcon;
        public string Name => name;
    }
}
