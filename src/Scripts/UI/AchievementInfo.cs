/*
 * Shows one achievement row with its title, level label, the gem reward of the next claim,
 * progress bar, medals and one of three skins. The skin is Collect, Unlocked or Completed, chosen
 * by comparing the levels claimed with the level reached. The owning screen calls Init, and
 * ShowNewSkin calls Init again with the stored data. ClaimAchievement asks GameManager to claim.
 * On success it advances a local claimed-level counter, plays the claim animation, effect, gem
 * emission and sound, and adds the gems to the model. It calls ClaimedAll once nothing is left to
 * collect. The local counter is seeded only on the first Init, so later Inits keep the locally
 * advanced count.
 */
namespace Scripts.UI
{
    using System;
    using Commons.Unity.UI;
    using Game.Localization;
    using Game.Model;
    using Game.Model.Shared;
    using Game.Services;
    using UnityEngine;
    using UnityEngine.UI;

    public class AchievementInfo : MonoBehaviour
    {
        public Text TitleText;
        public Text LevelText;
        public Text GemsText;
        public ProgressBarScript progressBar;
        public GameObject MedalsContainer;
        public Image[] Medals;
        public Sprite[] MedalImages;
        public Image RewardPlane;
        public Image TextPlane;
        public GameObject CollectReward;
        public Button CollectRewardCollider;
        public GameObject Completed;
        public Sprite[] RewardPlanesSprites;
        public Sprite[] TextPlaneSprites;
        public Color levelYellowColor;
        public Color levelGreyColor;
        /// <summary>
        /// This is invoked without a null check once levelClaimed reaches level, so it must be set
        /// before such a claim.
        /// </summary>
        public Action ClaimedAll;
        public Animator animator;
        public GameObject CollectRewardEffect;
        public Transform GemsEmitterPositionObject;
        GameModel gameModel;
        private AchievementRewardLevels rewards;
        private AchievementProgress achievement;
        /// <summary>
        /// A value of -1 means not yet seeded. After seeding, only ClaimAchievement changes it.
        /// </summary>
        int levelClaimed = -1;
        /// <summary>
        /// The level reached by CurrentProgress against ProgressLevels. It is recomputed on every
        /// Init.
        /// </summary>
        int level = -1;

        void Awake()
        {
            this.gameModel = Services.Current.GameModel;
        }

        public void Init(AchievementProgress achievement, AchievementRewardLevels rewards, Action onClaimedAll = null)
        {
            this.rewards = rewards;
            this.achievement = achievement;

            // Seeding happens only once. When ShowNewSkin reruns Init, the count already advanced
            // by successful claims is kept.
            if (this.levelClaimed == -1)
            {
                this.levelClaimed = achievement.LevelClaimed;
            }

            // A null callback keeps the existing one. ShowNewSkin passes none and relies on this.
            if (onClaimedAll != null)
            {
                this.ClaimedAll = onClaimedAll;
            }

            this.level = achievement.CurrentProgress.GetLevel(achievement.ProgressLevels);

            // Shows the reward for the next unclaimed level, at index levelClaimed. Once every
            // reward level is claimed, the text is left empty.
            if (this.levelClaimed < rewards.ProgressLevels.Length)
            {
                this.GemsText.text = rewards.ProgressLevels[this.levelClaimed].RewardGems.ToString();
            }
            else
            {
                this.GemsText.text = string.Empty;
            }

            // Example with three progress levels and level 2 reached: levelClaimed 1 gives
            // Collect, 2 gives Unlocked, and 3 gives Completed.
            if (this.levelClaimed >= achievement.ProgressLevels.Length)
            {
                this.SetSkin((int)GameModel.AchievementSkins.Completed);
            }
            else if (this.levelClaimed >= this.level)
            {
                this.SetSkin((int)GameModel.AchievementSkins.Unlocked);
            }
            else
            {
                this.SetSkin((int)GameModel.AchievementSkins.Collect);
            }

            this.TitleText.text = achievement.Id.GetTitle().ToUpper();
            // While rewards remain, the label shows the level waiting to be collected
            // (levelClaimed + 1) or, when nothing is pending, the level being worked toward (level
            // + 1). With levelClaimed 1 and level 2 it reads "LEVEL 2". With everything claimed,
            // the reached level itself is shown.
            if (this.levelClaimed < rewards.ProgressLevels.Length)
            {
                if (this.levelClaimed < this.level)
                {
                    this.LevelText.text = LocalizedString.LEVEL.Get() + " " + (this.levelClaimed + 1).ToString();
                }
                else
                {
                    this.LevelText.text = LocalizedString.LEVEL.Get() + " " + (this.level + 1).ToString();
                }
            }
            else
            {
                this.LevelText.text = LocalizedString.LEVEL.Get() + " " + this.level.ToString();
            }

            // Each reached level gets the medal sprite of the same index, so Medals and
            // MedalImages must hold at least level entries.
            for (int i = 0; i < this.level; i++)
            {
                this.Medals[i].sprite = this.MedalImages[i];
            }

            // The bar runs from 0 to the relative value of the next level. The text shows absolute
            // progress against the next level's value.
            this.progressBar.SetRange(0, achievement.CurrentProgress.GetNextLevelRelativeValue(achievement.ProgressLevels), achievement.CurrentProgress.GetRelativeProgress(achievement.ProgressLevels), this.gameModel.XpTextFormatter);
            this.progressBar.SetTextValue(achievement.CurrentProgress, achievement.CurrentProgress.GetNextLevelValue(achievement));
            // Re-enables claiming, which ClaimAchievement turns off while its request is pending.
            this.CollectRewardCollider.interactable = true;
        }

        /// <summary>
        /// The skin value indexes both sprite arrays, so their order must follow the
        /// AchievementSkins values. Unlocked, and any other value, falls into the default case.
        /// </summary>
        public void SetSkin(int skin)
        {
            this.RewardPlane.sprite = this.RewardPlanesSprites[skin];
            this.TextPlane.sprite = this.TextPlaneSprites[skin];

            switch ((GameModel.AchievementSkins)skin)
            {
                case GameModel.AchievementSkins.Collect:
                    CollectReward.SetActive(true);
                    this.CollectRewardCollider.gameObject.SetActive(true);
                    this.progressBar.gameObject.SetActive(false);
                    this.MedalsContainer.SetActive(false);
                    this.LevelText.color = levelGreyColor;
                    break;
                case GameModel.AchievementSkins.Completed:
                    CollectReward.SetActive(false);
                    this.CollectRewardCollider.gameObject.SetActive(false);
                    this.progressBar.gameObject.SetActive(false);
                    this.MedalsContainer.SetActive(true);
                    this.Completed.SetActive(true);
                    this.LevelText.color = levelYellowColor;
                    break;
                default:
                    CollectReward.SetActive(false);
                    this.CollectRewardCollider.gameObject.SetActive(false);
                    this.progressBar.gameObject.SetActive(true);
                    this.MedalsContainer.SetActive(true);
                    this.LevelText.color = levelYellowColor;
                    break;
            }
        }

        public void ClaimAchievement()
        {
            // Blocks repeated taps so the same level is not claimed twice while the request is in
            // flight.
            this.CollectRewardCollider.interactable = false;
            Services.Current.GameManager.ClaimAchievement(
                (int)this.achievement.Id,
                achievementRewardClaim =>
                {
                    // Runs only on success; the error path enables the button again for a retry.
                    levelClaimed++;
                    // Once the claimed count catches up with the reached level, the owner is told
                    // there is nothing left to collect.
                    if (levelClaimed >= level)
                    {
                        this.ClaimedAll();
                    }

                    this.animator.SetTrigger("claim");
                    Instantiate(this.CollectRewardEffect, transform);
                    Services.Current.UnityServices.Header.StartEmittingGems(
                        achievementRewardClaim.Gems,
                        this.GemsEmitterPositionObject,
                        new Vector3(0, 460f, 0),
                        null,
                        10,
                        false);

                   // The sound depends on the newly claimed level: levels 1 to 3 each have their
                   // own, and any other level reuses the first.
                   switch (levelClaimed)
                   {
                       case 1:
                        Services.Current.SoundManager.PlaySFX(Services.Current.GameModel.GameSounds.ClaimReward1);
                        break;
                       case 2:
                        Services.Current.SoundManager.PlaySFX(Services.Current.GameModel.GameSounds.ClaimReward2);
                        break;
                       case 3:
                        Services.Current.SoundManager.PlaySFX(Services.Current.GameModel.GameSounds.ClaimReward3);
                        break;
                       default:
                        Services.Current.SoundManager.PlaySFX(Services.Current.GameModel.GameSounds.ClaimReward1);
                        break;
                   }
                    // Adds the claimed gems to the model's currency locally and keeps coins
                    // unchanged.
                    this.gameModel.UpdateCurrency(new Currency(
                                    this.gameModel.Currency.Coins,
                                    this.gameModel.Currency.Gems + achievementRewardClaim.Gems));
                },
                error =>
                {
                    Debug.LogError("ERROR: " + error);
                    this.CollectRewardCollider.interactable = true;
                });
        }

        /// <summary>
        /// Reruns Init with the stored achievement and rewards. The seeded counter and the existing
        /// ClaimedAll callback carry over.
        /// </summary>
        public void ShowNewSkin()
        {
           this.Init(this.achievement, this.rewards);
        }
    }
}
