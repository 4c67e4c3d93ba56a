/*
 * Decides whether an end-of-season summary is due and, when it is, shows it through UnityServices.
 * The summary is due only while no tutorial is current and the game model's season state holds a
 * SeasonEnding. ShowNewSeasonPopup reads that result, builds the title and the numbers, and passes
 * a continue action. That action confirms the popup with GameManager and, on success, changes the
 * scene to PackOpening with Home as the second scene.
 */
using System;
using Game.Localization;
using Game.Model.Shared;
using Game.Services;
using Scripts.Tutorial;
using UnityEngine;

namespace Game.Logic
{
    public static class Seasons
    {
        public static bool NewSeasonAvailable
        {
            get
            {
                SeasonState seasonState = Services.Services.Current.GameModel.SeasonState;
                return tutorial == null && seasonState.SeasonEnding != null;
            }
        }
        
        public static void ShowNewSeasonPopup(Action onDismiss = null)
        {
            if (NewSeasonAvailable)
            {
                SeasonState seasonState = Services.Services.Current.GameModel.SeasonState;
                
                // The localized template receives the season name as its {0} argument.
                string seasonTitle = string.Format(LocalizedString.NEW_SEASON_TITLE.Get(), seasonState.SeasonEnding.Name);
                
                int positionReceived = seasonState.SeasonEnding.Position;
                int trophiesBefore = seasonState.SeasonEnding.TrophiesOld;
                int trophiesAfter = 1;
                
                int gemsReward = seasonState.SeasonEnding.Reward.Currency.Gems;
                // This is the difference of the legendary trophy counts: 3 before and 5 after
                // gives 2. Nothing here clamps a negative result.
                int legendsUnlocked = seasonState.SeasonEnding.LegendaryTrophiesNew - seasonState.SeasonEnding.LegendaryTrophiesOld;

                int maxTrophies = seasonState.TrophyCap;

                Action onContinue = delegate
                {
                    Services.Services.Current.GameManager.ConfirmNewSeasonPopupSeenByPlayer(
                        success: delegate
                        {
                            Services.Services.Current.SceneManager.ChangeScene(Scene.PackOpening, Scene.Home, false);
                        },
                        conflict: delegate
                        {
                            // Do nothing
                        });
                    // onDismiss runs right after the confirm call returns, whichever branch that
                    // call takes. When no season is pending, the method returns at once and
                    // onDismiss is never called.
                    onDismiss?.Invoke();
                };
                
                Services.Services.Current.UnityServices.ShowNewSeasonPopup(seasonTitle, positionReceived, trophiesBefore, trophiesAfter, gemsReward, legendsUnlocked, maxTrophies, onContinue);
            }
        }
        
        private static TutorialScript tutorial
        {
            get
            {
                return TutorialScript.Current;
            }
        }
    }
}
