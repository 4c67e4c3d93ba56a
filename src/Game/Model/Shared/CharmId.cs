/*
 * Numbers four XP and coin boost charms from 1 to 4.
 */
using System;

namespace Game.Model.Shared
{
    [Serializable]
    public enum CharmId
    {
        XPBoost5Percent = 1,
        XPBoost10Percent = 2,
        CoinBoost10Percent = 3,
        CoinBoost20Percent = 4,
    }
}
