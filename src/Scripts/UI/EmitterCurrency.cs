/*
 * Adds a counting label to the base emitter. After the normal emission starts, a second coroutine
 * holds the text at the starting amount while the first items spawn and fly. It then counts up
 * toward start plus received over timeEmitting while pulsing the font size, and finally shows the
 * exact total. The emitter is then disabled and onComplete called, either at once or after
 * delayEmitterDisable. This path runs only when showHeaderEffect is true.
 */
using System;
using System.Collections;
using Game.Localization;
using UnityEngine;

namespace Scripts.UI {
    public class EmitterCurrency : Emitter {

        public override void StartEmitting(int currencyStartAmount, int currencyReceivedAmount, Transform startPositionObject, Vector3 endPositionModifier, int emittingLevel, Animator animator = null, bool showHeaderEffect = true, Action onComplete = null)
        {
            // The base call stops all coroutines on this component, so the counting coroutine has
            // to be started after it.
            base.StartEmitting(currencyStartAmount, currencyReceivedAmount, startPositionObject, endPositionModifier, emittingLevel, animator, showHeaderEffect, onComplete);

            // Without the header effect, the base emission calls onComplete and disables the
            // emitter once the last coin has landed.
            if (showHeaderEffect)
                StartCoroutine(StartCurrencyReceivedEffects(currencyStartAmount, currencyReceivedAmount, onComplete));
        }

        private IEnumerator StartCurrencyReceivedEffects(int currencyStartAmount, int currencyReceivedAmount, Action onComplete)
        {
            if (poppingText != null)
                poppingText.fontSize = defaultFontSize;
            float timeStart = Time.time;
            float timer = 0;
            // Waits as long as the first item takes to spawn and land before counting, rewriting
            // the start amount every 0.01 s.
            while (timer < (timeFly + timeSpawnAnimation))
            {
                if (poppingText != null)
                    poppingText.text = currencyStartAmount.FormatAsLargeNumber();
                yield return new WaitForSeconds(0.01f);
                timer = Time.time - timeStart;
            }

            timeStart = Time.time;
            timer = 0;
            int addedCurrency = 0;

            Coroutine poppingEffect = null;
            if (poppingText != null)
                poppingEffect = StartCoroutine(TextPoppingEffect());
            
            while (timer < timeEmitting)
            {
                addedCurrency++;

                if (poppingText != null)
                    poppingText.text = (currencyStartAmount + (int)((timer / timeEmitting) * currencyReceivedAmount)).FormatAsLargeNumber();
                yield return new WaitForSeconds(0.025f);
                timer = Time.time - timeStart;
            }
            if (poppingText != null) {
                // Sets the exact total, since the loop ends before the fraction reaches 1, then
                // stops the pulse. The font may stay at the enlarged size until DisableEmitter
                // restores it.
                poppingText.text = (currencyStartAmount + currencyReceivedAmount).FormatAsLargeNumber();
                if (poppingEffect != null)
                    StopCoroutine(poppingEffect);
            }
            
            // With no delay, DisableEmitter runs before onComplete. The delayed path calls
            // onComplete first.
            if (delayEmitterDisable == 0) {
                DisableEmitter();
                if (onComplete != null) onComplete();
            } else
                StartCoroutine(DisableEmitterWithDelay(onComplete));
        }

        /// <summary>
        /// Repeats until stopped: 0.04 s at 8 points larger, then 0.1 s at the normal size.
        /// </summary>
        IEnumerator TextPoppingEffect() {
            while (true)
            {
                poppingText.fontSize = defaultFontSize + 8;
                yield return new WaitForSeconds(0.04f);
                poppingText.fontSize = defaultFontSize;
                yield return new WaitForSeconds(0.1f);
            }
        }

        public override void DisableEmitter()
        {
            base.DisableEmitter();
        }
    }
}
