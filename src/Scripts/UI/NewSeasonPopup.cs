/*
 * Fills and shows an end-of-season popup with rank, trophies and the rewards earned, and runs a
 * stored callback when its confirm control is pressed. SetTexts chooses which reward rows appear
 * and whether the legendary or the normal message block is shown. Show stores the callback and
 * activates the object, and Hide clears the callback and deactivates the object.
 */
using System;
using Game.Localization;
using Game.Model;
using Game.Services;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
	public class NewSeasonPopup : MonoBehaviour
	{
        [Header("Prefab Bindings")]
        public Text SeasonCompletedText;
        public Text RankText;
        public Text TrophiesText;
        public Text RankValueText;
        public Text TrophiesValueText;
        public Text RewardPacksAmount;
        public Text RewardGemsAmount;
        public Text RewardLegendaryTrophiesAmount;
        public Text LegendaryMessageText;
        public Text LegendaryCongratulationsText;
        public Text NormalCongratulationsText;
        public Text ClaimRewardsText;

        public GameObject LegendaryMessage;
        public GameObject NormalMessage;
        public GameObject RewardEpicPack;
        public GameObject RewardGems;
        public GameObject RewardTrophies;
        public GameObject ConfirmButton;

        private Action OnConfirmPressedHandler;

        private readonly GameModel gameModel = Services.Current.GameModel;

        public void Show(Action onOpen)
        {
            OnConfirmPressedHandler = onOpen;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            OnConfirmPressedHandler = null;
            gameObject.SetActive(false);
        }

        public void SetTexts(string seasonCompletedText, int rank, int trophies, 
            int rewardPacksAmount, int rewardGemsAmount, int rewardLegendaryTrophiesAmount, int trophyCap)
        {
            // All reward rows are hidden at the start of each call, so a reward from an earlier
            // call does not stay on screen when its amount is now zero or less.
            RewardEpicPack.SetActive(false);
            RewardGems.SetActive(false);
            RewardTrophies.SetActive(false);

            SeasonCompletedText.text = seasonCompletedText;
            RankValueText.text = rank.ToString();
            TrophiesValueText.text = trophies.FormatAsLargeNumber();
            // The labels get a trailing colon; the values go into separate texts.
            RankText.text =
                string.Format(LocalizedString.RANK.Get()) + ":";
            TrophiesText.text =
                string.Format(LocalizedString.TROPHY_SCORE.Get()) + ":";
            ClaimRewardsText.text =
                string.Format(LocalizedString.CLAIM_SEASON_REWARDS_TEXT.Get());

            // Each reward row is shown only when its amount is above zero.
            if (rewardPacksAmount > 0)
            {
                RewardPacksAmount.text = rewardPacksAmount.FormatAsLargeNumber();
                RewardEpicPack.SetActive(true);
            }

            if (rewardGemsAmount > 0)
            {
                RewardGemsAmount.text = rewardGemsAmount.FormatAsLargeNumber();
                RewardGems.SetActive(true);
            }

            // Any legendary trophy reward selects the legendary block, whose message puts
            // trophyCap into the localized template; otherwise the normal block with its own
            // congratulations text is shown. For example, packs 1, gems 0 and legendary 0 show
            // only the pack row and the normal block.
            if (rewardLegendaryTrophiesAmount > 0)
            {
                RewardLegendaryTrophiesAmount.text = rewardLegendaryTrophiesAmount.FormatAsLargeNumber();
                RewardTrophies.SetActive(true);
                LegendaryCongratulationsText.text = string.Format(LocalizedString.CONGRATULATIONS.Get());
                LegendaryMessageText.text = string.Format(LocalizedString.NEW_SEASON_LEGENDARY_MESSAGE.Get(), trophyCap.FormatAsLargeNumber());

                LegendaryMessage.SetActive(true);
                NormalMessage.SetActive(false);
            }
            else
            {
                NormalCongratulationsText.text = string.Format(LocalizedString.CONGRATULATIONS.Get());

                LegendaryMessage.SetActive(false);
                NormalMessage.SetActive(true);
            }
        }

        [UsedImplicitly]
        public void OnConfirmPressed()
        {
            // Does nothing before Show or after Hide, since the handler is null then.
            if (OnConfirmPressedHandler != null)
            {
                OnConfirmPressedHandler.Invoke();
            }
        }
    }
}
