using System;
using Commons;
using Game.Localization;
using Game.Services;

namespace Scripts.UI
{
    /// <summary>
    /// Home's and the leaderboards' count-down to the end of the season (SeasonState.EndsOn).
    /// </summary>
    public class SeasonEndTimer : RealTimeCountdown
    {
        public void StartTimer(Action onSeasonEnded)
        {
            PrefixText = LocalizedString.SEASON_ENDS_IN.Get() + " ";
            OnElapsed = () =>
            {
                IsRunning = false;
                onSeasonEnded();
            };
            IsRunning = true;
            SetTimer(UnixEpoch.ToDateTimeFromMilliseconds(Services.Current.GameModel.SeasonState.EndsOn));
        }
    }
}
