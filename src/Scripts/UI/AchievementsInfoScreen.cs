/*
 * Rebuilds the achievements list each time the screen is enabled. It clears the old rows, fetches
 * the achievements and then their rewards, and creates one AchievementInfo row per achievement. A
 * row that has nothing left to collect clears the home screen's achievements badge. Failures of
 * either fetch are only logged, which leaves the list empty.
 */
namespace Scripts.UI
{
    using Game.Model.Shared;
    using Game.Services;
    using UnityEngine;

    public class AchievementsInfoScreen : MonoBehaviour
    {
        public GameObject AchievementPrefab;
        public Transform ScrollContent;
        public HomeScene HomeScene;

        private void OnEnable()
        {
            // Removes the rows from the previous opening. The new rows arrive later through the
            // callbacks.
            foreach (Transform child in this.ScrollContent)
            {
                Destroy(child.gameObject);
            }

            var gameManager = Services.Current.GameManager;
            gameManager.GetAchievements(
                achievementCollection =>
                {
                    gameManager.GetAchievementRewards(achievementRewards =>
                    {
                        // Achievements and rewards are paired by index, so both collections must
                        // be in the same order, and the rewards must be at least as many as the
                        // achievements.
                        for (int i = 0; i < achievementCollection.Achievements.Count; i++)
                        {
                            GameObject go = Instantiate(this.AchievementPrefab, this.ScrollContent);
                            go.GetComponent<AchievementInfo>().Init(
                                achievementCollection.Achievements[i],
                                achievementRewards.Achievements[i],
                                () =>
                                {
                                    OnClaimedAll();
                                });
                        }
                    }, 
                    error =>
                    {
                        Debug.LogError("ERROR: " + error);
                    });
                },
                error =>
                {
                    Debug.LogError("ERROR: " + error);
                });
        }

        void OnClaimedAll()
        {
            if (this.HomeScene != null)
            {
                this.HomeScene.UpdateAchievementsBadgeValue(-int.MaxValue); // all claimed: clears the badge
            }
        }

        public void OnCloseButtonPressed()
        {
            // Fetches achievements again before hiding. The screen closes only when the fetch
            // succeeds, and on error it stays open.
            Services.Current.GameManager.GetAchievements(collection =>
            {
                this.gameObject.SetActive(false);
            }, error => Debug.LogError("ERROR: " + error));
        }
    }
}
