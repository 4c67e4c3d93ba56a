using System;
using Commons;
using Game.Localization;
using Game.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    /// <summary>
    /// A text counting down to a moment on the real clock (the server's): PrefixText, then days and
    /// hours, hours and minutes, or minutes and seconds ("1D 5H"), the unit letters in the special
    /// characters' size once one is set. It counts while IsRunning; at zero OnElapsed comes, once
    /// per SetTimer.
    /// </summary>
    public class RealTimeCountdown : MonoBehaviour
    {
        [Header("Prefab Bindings")]
        public Text TimerText;

        public string PrefixText = string.Empty;

        public Action OnElapsed;

        private DateTime end;
        private int specialCharactersSize;
        private long shownSeconds = -1;
        private bool elapsed;

        public bool IsRunning { get; set; }

        /// <summary>
        /// endSeconds: Unix time in seconds.
        /// </summary>
        public void SetTimer(long endSeconds)
        {
            SetTimer(UnixEpoch.ToDateTimeFromSeconds(endSeconds));
        }

        public void SetTimer(DateTime end)
        {
            this.end = end;
            elapsed = false;
            shownSeconds = -1;
            Show(SecondsLeft());
        }

        public void SetSpecialCharactersSize(int size)
        {
            specialCharactersSize = size;
            shownSeconds = -1;
        }

        private void Update()
        {
            if (!IsRunning)
            {
                return;
            }
            var left = SecondsLeft();
            Show(left);
            if (left == 0 && !elapsed)
            {
                elapsed = true;
                OnElapsed?.Invoke();
            }
        }

        private long SecondsLeft()
        {
            return (long)Math.Max(0, Math.Ceiling((end - Services.Current.GameManager.ServerTimeNow).TotalSeconds));
        }

        private void Show(long left)
        {
            if (left == shownSeconds)
            {
                return;
            }
            shownSeconds = left;
            long days = left / 86400, hours = left / 3600 % 24, minutes = left / 60 % 60, seconds = left % 60;
            TimerText.text = PrefixText + (days > 0 ? days + Unit(LocalizedString.D) + " " + hours + Unit(LocalizedString.H)
                : hours > 0 ? hours + Unit(LocalizedString.H) + " " + minutes + Unit(LocalizedString.M)
                : minutes + Unit(LocalizedString.M) + " " + seconds + Unit(LocalizedString.S));
        }

        private string Unit(LocalizedString unit)
        {
            return specialCharactersSize > 0 ? "<size=" + specialCharactersSize + ">" + unit.Get() + "</size>" : unit.Get();
        }
    }
}
