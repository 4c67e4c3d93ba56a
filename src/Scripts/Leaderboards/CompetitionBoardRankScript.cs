/*
 * Fills a competition leaderboard row with rank, score, name, avatar, team badge, up to two reward
 * plates and a third icon. Slots fill in order: external reward, then pack, then gems if a slot is
 * still free. A team-leader reward then takes the first icon, and the sprite it replaces moves to
 * the third icon.
 */
using System;
using Commons.Unity;
using Game.Localization;
using Game.Logic;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Leaderboards
{
    public class CompetitionBoardRankScript : MonoBehaviour
    {
        // Prefab Bindings
        [Header("Prefab Bindings")]
        public AvatarScript Avatar;

        public Image TeamIcon;
        public Text TeamInitialText;
        public Text RankText;
        public Text PlayerNameText;
        public Text ScoreText;

        public GameObject Reward1Plate;
        public Image Reward1Icon;
        public Text Reward1Text;

        public GameObject DoubledReward;

        public GameObject Reward2Plate;
        public Image Reward2Icon;
        public Text Reward2Text;

        public Image Reward3Icon;

        public Sprite TeamLeftSprite;
        public Sprite TeamRightSprite;

        public void SetData(PlayerCompetitionRank data, bool showEmptyPlates = false,
            CompetitionData competitionData = null)
        {
            RankText.text = data.Rank + ".";
            ScoreText.text = data.Amount.FormatAsLargeNumber();
            PlayerNameText.text = data.Name;

            if (!string.IsNullOrEmpty(data.Avatar))
                Avatar.SetAvatar(data.Avatar);

            // A team row needs exactly two teams; data.Team indexes that array, with 0 getting the
            // left sprite.
            var isTeamCompetition = competitionData != null &&
                (competitionData.Teams != null && competitionData.Teams.Length == 2);
            if (isTeamCompetition)
            {
                TeamIcon.sprite = data.Team == 0 ? TeamLeftSprite : TeamRightSprite;
                TeamInitialText.text = competitionData.Teams[data.Team].Abbreviation;
                DoubledReward.SetActive(data.DoubleGems);
                TeamIcon.gameObject.SetActive(true);
            }
            else
            {
                // A reused row drops the team visuals of its earlier data.
                TeamInitialText.text = string.Empty;
                DoubledReward.SetActive(false);
                TeamIcon.gameObject.SetActive(false);
            }
            
            // The three arrays line up by slot; plates start shown only when showEmptyPlates is
            // set, and their texts are cleared so a reused row loses its old amounts.
            var plates = new[] { Reward1Plate, Reward2Plate };
            var icons = new[] { Reward1Icon, Reward2Icon };
            var texts = new[] { Reward1Text, Reward2Text };
            plates[0].SetActive(showEmptyPlates);
            plates[1].SetActive(showEmptyPlates);
            texts[0].text = string.Empty;
            texts[1].text = string.Empty;

            var index = 0;
            if (data.Reward.ExternalReward != null)
            {
                var source = data.Reward.ExternalReward.Type.GetRewardSmallSprite();
                if (source != null)
                {
                    var icon = icons[index];
                    icon.sprite = source;
                    texts[index].text = "1";
                    plates[index++].SetActive(true);
                }
            }

            Sprite packSprite = null;
            if (data.Reward.Pack != PackType.Empty)
            {
                packSprite = data.Reward.Pack.GetRewardSmallSprite();
                if (packSprite != null)
                {
                    var icon = icons[index];
                    icon.sprite = packSprite;
                    texts[index].text = "1";
                    plates[index++].SetActive(true);
                }
            }

            // With only a team-leader reward and no external reward or pack, slot 0 is left free
            // for the team-leader icon, so gems go to slot 1; e.g. leader reward plus 50 gems
            // shows the gems on the second plate.
            if (!string.IsNullOrEmpty(data.Reward.TeamLeaderReward) &&
                (data.Reward.ExternalReward == null || data.Reward.ExternalReward.Type == default) &&
                data.Reward.Pack == PackType.Empty)
            {
                index++;
            }

            // When external reward and pack both filled the two slots, gems are not shown.
            if (index < 2 && data.Reward.Gems > 0)
            {
                var icon = icons[index];
                icon.sprite = Services.Current.GameModel.GameIcons.RewardSmallGems;
                texts[index].text = data.Reward.Gems.FormatAsLargeNumber();
                plates[index++].SetActive(true);
            }

            Reward3Icon.gameObject.SetActive(false);
            Sprite teamLeaderIcon = null;
            if (!string.IsNullOrEmpty(data.Reward.TeamLeaderReward))
            {
                teamLeaderIcon = data.Reward.TeamLeaderReward.GetRewardSmallSprite();
                if (teamLeaderIcon != null)
                {
                    // The old slot-0 sprite moves to the third icon, and the slot-0 text stays as
                    // it was.
                    Reward3Icon.sprite = icons[0].sprite;
                    icons[0].sprite = teamLeaderIcon;
                    Reward3Icon.gameObject.SetActive(true);

                    plates[0].SetActive(true);
                }
            }
        }
    }
}
