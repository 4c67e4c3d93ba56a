/*
 * Cycles a UI Text through a list of strings on a fixed real-time period, fading each string in
 * after a swap and out shortly before the next one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    [RequireComponent(typeof(Text))]
    public class TextSwapper : MonoBehaviour
    {
        // set in inspector
        public string[] Texts;
        public float SwapDelaySeconds = 5f;
        public float FadeTimeSeconds = 0.5f;

        // internal
        private Text textComponent;
        private float lastSwapTime;
        private bool fadingOut;

        /// <summary>
        /// Starts at -1, so the first swap shows index 0.
        /// </summary>
        public int CurrentIndex = -1;

        private void Awake()
        {
            textComponent = GetComponent<Text>();
        }

        private void OnEnable()
        {
            // Hides the text instantly on enable, so the first swap fades it in from invisible.
            if (FadeTimeSeconds > 0f)
            {
                textComponent.CrossFadeAlpha(0f, 0f, false);
            }
        }

        private void OnDisable()
        {
            if (FadeTimeSeconds > 0f)
            {
                textComponent.CrossFadeAlpha(0f, 0f, false);
            }
        }

        private void Update()
        {
            float time = Time.realtimeSinceStartup;

            // lastSwapTime starts at 0, so nothing shows until SwapDelaySeconds of real time since
            // startup have passed; with 5 and 0.5, fade-out starts 4.5 s after each swap.
            if (time - lastSwapTime > SwapDelaySeconds)
            {
                fadingOut = false;

                lastSwapTime = time;

                // Wraps around the array; Texts must not be empty, because the modulo by zero
                // would throw.
                CurrentIndex = (CurrentIndex + 1) % Texts.Length;

                textComponent.text = Texts[CurrentIndex];

                if (FadeTimeSeconds > 0f)
                {
                    // Ignores time scale, which matches the unscaled clock read above.
                    textComponent.CrossFadeAlpha(1f, FadeTimeSeconds, true);
                }
            }
            else if (!fadingOut && time - lastSwapTime > SwapDelaySeconds - FadeTimeSeconds)
            {
                fadingOut = true;

                if (FadeTimeSeconds > 0f)
                {
                    textComponent.CrossFadeAlpha(0f, FadeTimeSeconds, true);
                }
            }

        }
    }
}
