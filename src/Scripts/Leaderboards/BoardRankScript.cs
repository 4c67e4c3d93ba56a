/*
 * Fills one leaderboard row from rank, trophies, level and name, skipping any unbound text so a
 * prefab can leave out columns. The rank gets a trailing dot, e.g. 3 shows "3.", and trophies go
 * through FormatAsLargeNumber.
 */
using Game.Localization;
using Scripts.UI;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Leaderboards
{
    public class BoardRankScript : MonoBehaviour
    {
        // Prefab Bindings
        [Header("Prefab Bindings")]
        public AvatarScript Avatar;

        public Text RankText;
        public Text PlayerNameText;
        public Text LevelText;
        public Text TrophiesText;

        public void SetData(int rank, int trophies, int level, string playerName)
        {
            if (RankText != null)
                RankText.text = rank + ".";
            if (LevelText != null)
                LevelText.text = level.ToString();
            if (TrophiesText != null)
                TrophiesText.text = trophies.FormatAsLargeNumber();
            if (PlayerNameText != null)
                PlayerNameText.text = playerName;
        }
    }
}
