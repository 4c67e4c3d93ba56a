/*
 * Picks the gem or coin sprite from the GameIcons of the current services' GameModel; any type
 * other than Gems gets the coin icon.
 */
using Game.Services;
using UnityEngine;

namespace Game.Model.Client
{
    public static class CurrencyTypeExtensions
    {
        public static Sprite GetCurrencyIcon(this CurrencyType currency)
        {
            var gameIcons = Services.Services.Current.GameModel.GameIcons;
            return currency == CurrencyType.Gems ? gameIcons.CurrencyGems : gameIcons.CurrencyCoins;
        }
    }
}
