/*
 * Queues achievement progress popups and plays them one at a time. Each popup slides in, tweens
 * its bar upward from the last seen progress with wrapping across levels, swaps the medal on each
 * level-up, and slides out after five seconds. The item being shown stays at the head of the
 * queue. ShowNextNotification drops it and starts the following one.
 */
namespace Scripts.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using Commons.Unity.UI;
    using Game.Model;
    using Game.Model.Shared;
    using Game.Services;
    using UnityEngine;
    using UnityEngine.UI;

    public class AchievementNotification : MonoBehaviour
    {
        public Image medalImage;
        public Text achievementName;
        public ProgressBarScript progressBar;
        public Animator animator;
        public Sprite[] medalImages;
        /// <summary>
        /// The shown item is kept in the queue while it is shown, so ShowNextNotification must
        /// drop it before taking the next, and a new item waits until then.
        /// </summary>
        bool firstInQueue = true;
        private GameModel gameModel;
        private Queue<AchievementProgress> notificationQueue;

        void Awake()
        {
            this.gameModel = Services.Current.GameModel;
            this.notificationQueue = new Queue<AchievementProgress>();
        }

        public void EnqueueNotification(AchievementProgress achievement)
        {
            // Skips achievements whose last seen progress already reached the final threshold.
            if (achievement.LastSeenProgress < achievement.ProgressLevels[achievement.ProgressLevels.Length - 1])
            {
                this.notificationQueue.Enqueue(achievement);
                // A count of 1 means nothing else is showing, so this one starts at once.
                // Otherwise it waits for ShowNextNotification.
                if (this.notificationQueue.Count == 1)
                {
                    this.firstInQueue = true;
                    this.Init(achievement);
                }
            }
        }

        public void Init(AchievementProgress achievement)
        {
            int level = achievement.LastSeenProgress.GetLevel(achievement.ProgressLevels);
            int nextLevelValue = achievement.LastSeenProgress.GetNextLevelValue(achievement);
            int progress = achievement.LastSeenProgress;
            // The bar starts at the previous level's threshold: with level 1 it starts at
            // ProgressLevels[0], and with level 0 it starts at 0.
            int from = level > 0 ? achievement.ProgressLevels[level - 1] : 0;

            // Clamping keeps the index inside the medal sprites even at or beyond the last level.
            this.medalImage.sprite = this.medalImages[Mathf.Clamp(level, 0, this.medalImages.Length - 1)];
            this.achievementName.text = achievement.Id.GetTitle().ToUpper();

            this.progressBar.SetRange(from, nextLevelValue, progress, this.gameModel.XpTextFormatter);

            this.StartCoroutine(AchievementCycle(achievement));
        }

        private IEnumerator AchievementCycle(AchievementProgress achievement)
        {
            animator.SetTrigger("slidein");
            // Waits for the slide-in before the bar starts moving.
            yield return new WaitForSeconds(0.5f);
            // Each level crossed during the tween calls OnLevelUp with the new level.
            this.progressBar.TweenValueWithWrapping(achievement, null, level =>
            {
                this.OnLevelUp(level);
            });
            yield return new WaitForSeconds(5f);
            animator.SetTrigger("slideout");
        }

        public void ShowNextNotification()
        {
            // Nothing is dropped when no item is marked as showing, so a stray call cannot remove
            // a waiting item.
            if (this.firstInQueue)
            {
                this.notificationQueue.Dequeue();
                this.firstInQueue = false;
            }

            if (notificationQueue.Count > 0)
            {
                this.firstInQueue = true;
                this.Init(notificationQueue.Peek());
            }
        }

        void OnLevelUp(int level)
        {
            this.medalImage.sprite = this.medalImages[Mathf.Clamp(level, 0, this.medalImages.Length - 1)];
            animator.SetTrigger("newlevel");
        }

        void OnDisable()
        {
            // Stops the cycle if the object is disabled. The popup then never slides out, and its
            // item stays at the head of the queue.
            this.StopAllCoroutines();
        }
    }
}
