/*
 * Fills and shows the level-up panel. Show writes the new level and XP text and replaces earlier
 * unlock tiles with one tile per unlocked mentor and powerup, marking each as unlocked in the game
 * model as it goes. It then plays the level-up sound and activates the panel. OnClose hides the
 * panel, runs the callback given to Show and drops it, so each Show completes once.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Localization;
using Game.Model.Shared;
using Game.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    public class LevelUpScript : MonoBehaviour
    {
        public Text TitleText;
        public Text SubtitleText;
        public Text LevelText;
        public Text XpAmountText;
        public GameObject MentorUnlockPrefab;
        public GameObject PowerupUnlockPrefab;
        public GridLayoutGroup UnlocksGrid;

        private System.Action OnComplete;
        
        private readonly Game.Model.GameModel gameModel = Services.Current.GameModel;

        /// <summary>
        /// Holds every tile created so far so that ClearContents can destroy them before the next
        /// Show; without this, tiles would pile up in the grid.
        /// </summary>
        private IList<GameObject> items = new List<GameObject>();
        
        public void ClearContents()
        {
            foreach (var item in items)
            {
                Destroy(item);
            }
            items.Clear();
        }

        public void Show(XpState oldState, XpState newState, System.Action onComplete)
        {
            // A null new state returns before anything is stored, so the panel stays as it was and
            // any earlier callback is kept.
            if (newState == null) {
                return;
            }
            OnComplete = onComplete;
            TitleText.text = LocalizedString.LEVEL_UP.Get();
            SubtitleText.text = LocalizedString.UNLOCKS.Get();
            LevelText.text = newState.Level.ToString();
            // Shows the XP target of the new level through the shared large-number formatter.
            XpAmountText.text = newState.XpNext.FormatAsLargeNumber();
            
            ClearContents();
            AddMentors(newState.Unlocks.Mentors);
            AddPowerups(newState.Unlocks.Powerups);
            
            Services.Current.SoundManager.PlaySFX(Services.Current.GameModel.GameSounds.LevelUp);
            
            gameObject.SetActive(true);
            
            Services.Current.UnityServices.ShowAchievementNotifications(1.5F);
        }
        
        public void OnClose()
        {
            gameObject.SetActive(false);
            OnComplete();
            OnComplete = null;
        }

        private void AddMentors(IList<MentorId> mentors)
        {
            var titleText = LocalizedString.MENTOR.Get();
            foreach (var mentorId in mentors)
            {
                // Passing false for worldPositionStays lets the grid lay the tile out instead of
                // keeping the prefab's world position.
                var mentor = Instantiate(MentorUnlockPrefab, UnlocksGrid.transform, false);
                items.Add(mentor);
                var mentorUnlock = mentor.GetComponent<MentorUnlock>();
                var mentorData = gameModel.MentorsData.Get(mentorId);

                mentorUnlock.TitleText.text = titleText;
                mentorUnlock.NameText.text = mentorData.Name;
                mentorUnlock.IconImage.sprite = mentorData.Sprite;
                
                // Sort of a hack, but works
                var match = gameModel.MentorsCollection.Mentors.FirstOrDefault(m => m.Id == mentorId);
                // The mentor is found by id in MentorsCollection; if no entry matches, the tile
                // still shows but nothing is unlocked.
                if (match != null)
                {
                    match.Unlock();
                }
            }
        }

        private void AddPowerups(IList<PowerupId> powerups)
        {
            foreach (var powerupId in powerups)
            {
                var powerup = Instantiate(PowerupUnlockPrefab, UnlocksGrid.transform, false);
                items.Add(powerup);
                var powerupUnlock = powerup.GetComponent<PowerupUnlock>();
                var powerupData = gameModel.Powerups.Get(powerupId).Data;

                // Each powerup tile's title comes from the id's localized type string, while
                // mentor tiles all share one MENTOR title.
                powerupUnlock.TitleText.text = powerupId.ToLocalizedTypeString().Get();
                powerupUnlock.NameText.text = powerupData.Name;
                powerupUnlock.IconImage.sprite = powerupData.Sprite;
                
                // Sort of a hack, but works
                var match = gameModel.Powerups.Get(powerupId);
                if (match != null)
                {
                    match.Unlock();
                }
            }
        }
    }
}
