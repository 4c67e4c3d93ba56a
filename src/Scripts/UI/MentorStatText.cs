/*
 * Shows one mentor bonus as "+N%" with an icon. BonusXp shows the XP icon, while BonusGold and
 * BonusGems show the coin or gem sprite on the shared currency icon; any other stat type hides the
 * whole row.
 */
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    public class MentorStatText : MonoBehaviour
    {
        public Text Text;
        public Image XpIcon;
        public Image CurrencyIcon;
        
        private readonly GameIcons gameIcons = Services.Current.GameModel.GameIcons;

        public void UpdateStat(MentorStatType statType, int statValue)
        {
            // The first switch sets the text and row visibility and the second picks the icon; for
            // example, BonusGold with 15 gives "+15%" with the coin sprite and the XP icon hidden.
            switch (statType)
            {
                case MentorStatType.BonusXp:
                case MentorStatType.BonusGold:
                case MentorStatType.BonusGems:
                    Text.text = "+" + statValue + "%";
                    gameObject.SetActive(true);
                    break;
                default:
                    gameObject.SetActive(false);
                    break;
            }
            
            switch (statType)
            {
                case MentorStatType.BonusXp:
                    XpIcon.gameObject.SetActive(true);
                    CurrencyIcon.gameObject.SetActive(false);
                    break;
                case MentorStatType.BonusGold:
                    XpIcon.gameObject.SetActive(false);
                    CurrencyIcon.gameObject.SetActive(true);
                    CurrencyIcon.sprite = gameIcons.CurrencyCoins;
                    break;
                case MentorStatType.BonusGems:
                    XpIcon.gameObject.SetActive(false);
                    CurrencyIcon.gameObject.SetActive(true);
                    CurrencyIcon.sprite = gameIcons.CurrencyGems;
                    break;
                // Unknown types only hide the row and leave both icons as the last call set them.
                default:
                    gameObject.SetActive(false);
                    break;
            }
        }
    }
}
