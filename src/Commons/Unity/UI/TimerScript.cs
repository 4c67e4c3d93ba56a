using System;
using UnityEngine;
using UnityEngine.UI;

namespace Commons.Unity.UI
{
    /// <summary>
    /// A countdown on the realtime clock (Time.realtimeSinceStartup): a bar emptying from SetTimer
    /// to zero and the whole seconds left, with OnTick once per second shown. Paused, it neither
    /// shows nor ticks, but the moment of zero stays.
    /// </summary>
    public class TimerScript : MonoBehaviour
    {
        [Header("Prefab Bindings")]
        public Image Bar;
        public Image Overlay;
        public Text Digits;

        /// <summary>
        /// Gets the whole seconds left each time they change.
        /// </summary>
        public Action<int> OnTick;

        private float duration;
        private float overlayUntil;
        private Color barColor;
        private bool paused;
        private int shownSeconds = -1;

        public float RealtimeWhenZero { get; private set; }

        private void Awake()
        {
            barColor = Bar.color;
            Overlay.gameObject.SetActive(false);
        }

        /// <summary>
        /// The bar is full now and empty at utcEnd; a temporary bar colour goes.
        /// </summary>
        public void SetTimer(DateTime utcEnd)
        {
            RealtimeWhenZero = utcEnd.ToRealtimeSinceStartup();
            duration = Math.Max(0f, RealtimeWhenZero - Time.realtimeSinceStartup);
            Bar.color = barColor;
            shownSeconds = -1;
        }

        /// <summary>
        /// Moves the moment of zero; the bar empties from where it is to newUtcEnd.
        /// </summary>
        public void RescaleTimer(DateTime newUtcEnd)
        {
            var now = Time.realtimeSinceStartup;
            var shown = duration > 0 ? Mathf.Clamp01((RealtimeWhenZero - now) / duration) : 0f;
            RealtimeWhenZero = newUtcEnd.ToRealtimeSinceStartup();
            duration = shown > 0 ? Math.Max(0f, RealtimeWhenZero - now) / shown : 0f;
        }

        public void Pause()
        {
            paused = true;
        }

        public void Resume()
        {
            paused = false;
        }

        /// <summary>
        /// Shows the overlay in the given colour until realtime; its fill is the share of the
        /// round that window takes.
        /// </summary>
        public void ShowOverlayUntil(float realtime, Color color)
        {
            overlayUntil = realtime;
            Overlay.color = color;
            Overlay.fillAmount = duration > 0 ? (realtime - Time.realtimeSinceStartup) / duration : 0f;
            Overlay.gameObject.SetActive(true);
        }

        /// <summary>
        /// Tints the bar until the next SetTimer.
        /// </summary>
        public void SetTemporaryBarColor(Color color)
        {
            Bar.color = color;
        }

        private void Update()
        {
            var now = Time.realtimeSinceStartup;
            if (Overlay.gameObject.activeSelf && now >= overlayUntil)
            {
                Overlay.gameObject.SetActive(false);
            }
            if (paused)
            {
                return;
            }

            var left = Math.Max(0f, RealtimeWhenZero - now);
            Bar.fillAmount = duration > 0 ? left / duration : 0f;
            var seconds = (int)Math.Ceiling(left);
            if (seconds != shownSeconds)
            {
                shownSeconds = seconds;
                Digits.text = seconds.ToString();
                OnTick?.Invoke(seconds);
            }
        }
    }
}
