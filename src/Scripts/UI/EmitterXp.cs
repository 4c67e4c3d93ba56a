/*
 * Animates an XP gain whenever the game model raises its XP-changed event, subscribing in OnEnable
 * and unsubscribing in OnDisable. Each change starts the inherited emitter and plays the XP sound.
 * If a bar background is bound, it also runs a coroutine that counts the bar from the old XP to
 * the new while pulsing the bar and the inherited popping text. A gain that crosses a level raises
 * the level label once, moves the bar to the next level's range and starts a shrinking font effect
 * on the label. DisableEmitter stops both coroutines and restores default visuals before the base
 * emitter is disabled.
 */
using System.Collections;
using Game.Model.Shared;
using Game.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    /// <summary>
    /// Xp UI emitter script.
    /// Extends Emitter class.
    /// </summary>
    public class EmitterXp : Emitter
    {
        #region Private Fields

        private readonly Game.Model.GameModel gameModel = Game.Services.Services.Current.GameModel;

        /// <summary>
        /// Bar colour for the enlarged half of each pulse, also restored by
        /// DisableBarFillingEffect.
        /// </summary>
        private readonly Color barDefaultColor = new Color(0.10980392f, 0.7058824f, 0.07450981f, 1f);
        private readonly Vector3 barDefaultScale = new Vector3 (1f, 1f, 1f);

        /// <summary>
        /// Level label font size that LevelPoppingEffect shrinks back to and
        /// DisableLevelPoppingEffect restores.
        /// </summary>
        private readonly int deafultLevelFontSize = 25;
        #endregion

        #region Public Fields

        [Header("Xp Extra Bindings")]
        public Image barBackground;
        public Commons.Unity.UI.ProgressBarScript barScript;
        public Text levelText;
        /// <summary>
        /// Handles kept so DisableEmitter can stop the running bar and level effects.
        /// </summary>
        private Coroutine barFillingEffect;
        private Coroutine levelPoppingEffect;
        #endregion

        #region Monobehaviour

        private void OnEnable()
        {
            gameModel.OnXpChanged += OnXpChanged;
        }

        private void OnDisable()
        {
            gameModel.OnXpChanged -= OnXpChanged;
        }

        #endregion

        #region Private Methods

        private void OnXpChanged(XpState oldXp, XpState newXp)
        {
            // Starts the base emitter with zero amounts, no start transform and no animator; its
            // callback only logs.
            StartEmitting(0, 0, null, Vector3.zero, 0, null, true, () => { Debug.Log("Finished emitting"); });

            Game.Services.Services.Current.SoundManager.PlaySFX(Game.Services.Services.Current.GameModel.GameSounds.XpGain);

            // The coroutine uses barScript and levelText without null checks, so they must be
            // bound whenever barBackground is.
            if (barBackground != null)
            {
                barFillingEffect = StartCoroutine(BarFillingEffect(oldXp, newXp));
            }
        }

        private IEnumerator BarFillingEffect(XpState oldXp, XpState newXp)
        {
            var barPoppingScale = new Vector3(barDefaultScale.x, barDefaultScale.y + 0.22f , barDefaultScale.z);
            var barPoppingColor = new Color(199.0f / 255.0f, 1.0f, 192.0f / 255.0f, 1f);
            
            // The bar first shows the old state, so the count starts from what the player had
            // before the gain.
            barScript.SetRange(0, oldXp.XpNext, oldXp.Xp, gameModel.XpTextFormatter);
            barScript.SetLevel(oldXp.Level);
            
            yield return new WaitForSeconds(timeFly + timeSpawnAnimation);

            // Progress comes from real elapsed time, so slow frames mean fewer steps rather than a
            // longer animation.
            var timeStart = Time.time;
            var timer = 0.0f;
            // level is the value shown on the label and rises at most once per animation.
            var level = oldXp.Level;
            var oldLevel = oldXp.Level;
            
            // The loop runs for timeEmitting, as progress is timer / timeEmitting; the final
            // SetRange after the loop sets the exact value.
            while (timer < timeEmitting)
            {
                   // Each step is a pulse: the bar is enlarged in the default colour for 0.034 s
                   // and the popping text is 4 points larger, then the bar returns to normal size
                   // in the popping colour.
                   barBackground.transform.localScale = barPoppingScale;
                   barBackground.color = barDefaultColor;
                   
                   poppingText.fontSize = defaultFontSize + 4;
            
                   yield return new WaitForSeconds(0.034f);
            
                   barBackground.transform.localScale = barDefaultScale;
                   barBackground.color = barPoppingColor;
                
                if (oldXp.Level < newXp.Level)
                {
                    
                    if (level > oldXp.Level)
                    {
                        
                        // Level already rolled over: the count subtracts oldXp.XpNext so the bar
                        // shows the remainder against newXp.XpNext. Example: old 80/100, new 30,
                        // a gain of 50, at the end: 80 + 50 - 100 = 30. Clamped at newXp.Xp as the
                        // same-level gain is, since the timer runs past timeEmitting.
                        var count = (int) (oldXp.Xp + (oldXp.XpNext - oldXp.Xp + newXp.Xp) * (timer / timeEmitting) - oldXp.XpNext);
                        barScript.SetRange(0, newXp.XpNext, System.Math.Min(count, newXp.Xp), gameModel.XpTextFormatter);
                        
                    }
                    else
                    {
                        // Before rollover the count runs from oldXp.Xp toward oldXp.XpNext +
                        // newXp.Xp, shown against the old level's maximum until it reaches
                        // oldXp.XpNext.
                        var count = (int) (oldXp.Xp + (oldXp.XpNext - oldXp.Xp + newXp.Xp) * (timer / timeEmitting));

                        barScript.SetRange(0, oldXp.XpNext, count, gameModel.XpTextFormatter);

                        // Example: old 80/100, new 30. The span is 100 - 80 + 30 = 50, so at half
                        // time the count is 105. The label then rises and the bar is redrawn at
                        // 105 - 100 = 5 against newXp.XpNext.
                        if (count >= oldXp.XpNext)
                        {
                            level++;
                            
                            levelText.text = level.ToString();
                            count = (int) (oldXp.Xp + (oldXp.XpNext - oldXp.Xp + newXp.Xp) * (timer / timeEmitting) - oldXp.XpNext);
                            
                            barScript.SetRange(0, newXp.XpNext, System.Math.Min(count, newXp.Xp), gameModel.XpTextFormatter);

                            levelPoppingEffect = StartCoroutine(LevelPoppingEffect());
                        }
                    }
                }
                else
                {
                    // A same-level gain counts linearly: old 40, new 70, at half time 40 + 30 *
                    // 0.5 = 55. The clamp covers the last step, where timer passes timeEmitting.
                    var count = (int) (oldXp.Xp + (newXp.Xp - oldXp.Xp) * (timer / timeEmitting));
                    if (count > newXp.Xp)
                        count = newXp.Xp;
                        
                        barScript.SetRange(0, oldXp.XpNext, count, gameModel.XpTextFormatter);
                }
                
                poppingText.fontSize = defaultFontSize;
                
                yield return new WaitForSeconds(0.034f);
                timer = Time.time - timeStart;
            }

            // Sets the exact final range and value, whatever the last step drew.
            barScript.SetRange(0,newXp.XpNext, newXp.Xp, gameModel.XpTextFormatter);
            DisableBarFillingEffect();
            DisableEmitter();
            
        }
        
        /// <summary>
        /// The label starts 90 points above its default size and shrinks linearly over 0.3 s: at
        /// 0.15 s it is 25 + 45 = 70. The popping text is reset first, so a pulse is not left
        /// enlarged.
        /// </summary>
        private IEnumerator LevelPoppingEffect() {
            poppingText.fontSize = defaultFontSize;
            var timeStart = Time.time;
            var timer = 0.0f;
            var effectTime = 0.3f;

            while (timer < effectTime) {
                levelText.fontSize = deafultLevelFontSize + (int) (90 - 90 * (timer / effectTime));

                yield return new WaitForSeconds(0.04f);
                timer = Time.time - timeStart;
            }
            
            levelText.fontSize = deafultLevelFontSize;
            yield return null;
        }
        
        private void DisableLevelPoppingEffect()
        {
            if (levelText != null )
                levelText.fontSize = deafultLevelFontSize;
            
            if (levelPoppingEffect != null)
                StopCoroutine(levelPoppingEffect);

        }
        
        private void DisableBarFillingEffect()
        {
            if (barFillingEffect != null)
                StopCoroutine(barFillingEffect);
            
            // Returns the bar to the scale and colour the pulses alternate away from.
            if (barBackground != null)
            {
                barBackground.transform.localScale = barDefaultScale;
            }
            
            if (barBackground != null)
            {
                barBackground.color = barDefaultColor;
            }
        }
        
        /// <summary>
        /// Own coroutines and visuals are reset before the base class disables the emitter;
        /// HeaderScript.DisableEmitters reaches this through XpEmitter.
        /// </summary>
        public override void DisableEmitter()
        {
            DisableLevelPoppingEffect();
            DisableBarFillingEffect();

            base.DisableEmitter();
        }
        
        #endregion
        
    }
}
