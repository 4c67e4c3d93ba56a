/*
 * Competition banner: UpdateData starts a countdown to the expiry time, and SetPromoImage shows
 * either the physical-rewards or the virtual-rewards promo image. A tap logs an analytics event
 * and switches to the competitions scene, passing Home as the second scene.
 */
using System;
using Game.Model.Shared;
using Game.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    public class CompetitionNotification : MonoBehaviour
    {
        public RealTimeCountdown Timer;
        public Text TimerText;
        public Text OfferText;
        public AspectManager SceneAspectManager;
        public GameObject PhysicalRewardsPromoImage;
        public GameObject VirtualRewardsPromoImage;

        private string OfferId;
        private OfferSpec offer;

        public void AdjustTextToRatio()
        {
            if (SceneAspectManager.Ratio > 0.7f)
            {
            }
        }

        public void UpdateData(DateTime expires)
        {
            // Sets the size of the countdown's special characters before it starts running; 28 is
            // the same size DailySlot uses for its unit letters.
            Timer.SetSpecialCharactersSize(28);
            Timer.IsRunning = true;
            Timer.SetTimer(expires);
        }

        public void SetPromoImage(bool hasPhysicalRewards)
        {
            // After each call, exactly one of the two promo images is active.
            if (hasPhysicalRewards)
            {
                PhysicalRewardsPromoImage.SetActive(true);
                VirtualRewardsPromoImage.SetActive(false);
                return;
            }
            
            PhysicalRewardsPromoImage.SetActive(false);
            VirtualRewardsPromoImage.SetActive(true);
        }

        public void OnTap()
        {
            var services = Services.Current;
            services.AnalyticsManager.LogEvent("Competitions", "OpenScene", "HomeBanner");
            services.SceneManager.ChangeScene(Scene.Competitions, Scene.Home);
        }
    }
}
