using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI {
    [RequireComponent(typeof(Text))]
    public sealed class FPSCounter : MonoBehaviour {
        /// <summary>
        /// Because Start always hides the text and disables this component, Update only runs if
        /// something enables it again later.
        /// </summary>
        private const bool FORCE_DISABLE = true;

        private const float FPS_MEASURE_PERIOD = 0.5f; // How often to update the displayed number
        private const string DISPLAY_FORMAT = "{0} FPS"; // The format to display
        
        private float fpsNextPeriod;
        private int fpsAccumulator;

        private Text fpsText;

        // ================================================================================================================

        void Start() {
            // Setup initial data
            fpsNextPeriod = Time.realtimeSinceStartup + FPS_MEASURE_PERIOD;
            fpsText = GetComponent<Text>();

            fpsText.enabled = false;

            enabled = false;
        }

        /// <summary>
        /// Counts frames and, every 0.5 s of real time, shows frames divided by the period. For
        /// example, 30 frames in a period displays 60 FPS.
        /// </summary>
        void Update() {
            // Accumulate a frame to the counter
            fpsAccumulator++;

            // Time since startup
            float now = Time.realtimeSinceStartup;

            // Skip if the period hasn't passed yet
            if (now < fpsNextPeriod) {
                return;
            }

            // Set next period
            fpsNextPeriod += FPS_MEASURE_PERIOD;

            // Catch up. This is the case when a frame rate hiccup is so large that we're now 2 periods circa
            if (now > fpsNextPeriod) {
                // After a stall longer than one period, the schedule restarts from now rather than
                // firing several updates in a row to catch up.
                fpsNextPeriod = now + FPS_MEASURE_PERIOD;
            }

            // Get final value
            int fps = (int)(fpsAccumulator / FPS_MEASURE_PERIOD);

            // Show on display
            fpsText.text = string.Format(DISPLAY_FORMAT, fps);

            // Reset accumulator
            fpsAccumulator = 0;
        }
    }
}
