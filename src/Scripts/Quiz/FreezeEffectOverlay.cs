/*
 * Snowflake overlay for the freeze effect. Three arrays of graphics start invisible, fade in wave
 * by wave on StartFreeze and then keep pulsing. StopFreeze fades all of them out at the same time.
 */
using Commons.Unity.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Quiz {
    public class FreezeEffectOverlay : MonoBehaviour {
        [Header("Waves")]
        public Graphic[] SnowflakesWave01;
        public Graphic[] SnowflakesWave02;
        public Graphic[] SnowflakesWave03;
        /// <summary>
        /// Stagger in seconds between successive snowflakes within one wave.
        /// </summary>
        public float Delay = 0.1f;
        [Header("Fade In")]
        public float FadeInDuration = 1.0f;
        /// <summary>
        /// Start offset added per wave: the second wave starts this much later than the first, and
        /// the third twice as late.
        /// </summary>
        public float FadeInPerWaveDelay = 0.2f;
        public Ease FadeInEase = Ease.OutBounce;
        [Header("Fade Out")]
        public float FadeOutDuration = 0.3f;
        public float FadeOutPerWaveDelay = 0.2f;
        public Ease FadeOutEase = Ease.OutCubic;

        /// <summary>
        /// Every snowflake starts fully transparent, so nothing shows until StartFreeze.
        /// </summary>
        private void Awake() {
            foreach (var snowflake in this.SnowflakesWave01) {
                snowflake.SetOpacity(0);
            }
			foreach (var snowflake in this.SnowflakesWave02) {
				snowflake.SetOpacity(0);
			}
			foreach (var snowflake in this.SnowflakesWave03) {
				snowflake.SetOpacity(0);
			}
        }

        /// <summary>
        /// Fades in to 0.9 alpha and then runs a pulse down to 0.5 and back (two yoyo loops). The
        /// pulse restarts on completion, with its delay included, so it repeats until StopFreeze
        /// kills it. With the defaults, an even-index snowflake fades in for 1 s and then repeats a
        /// 2.5 s cycle: 0.5 s delay plus 1 s down and 1 s up.
        /// </summary>
        private void AnimateSnowflake(Graphic snowflake, float delay, float pulseDelay) {
            snowflake.DOFade(0.9f, this.FadeInDuration).SetEase(this.FadeInEase).SetDelay(delay).OnComplete(() => {
                var pulse = snowflake.DOFade(0.5f, this.FadeInDuration).SetDelay(pulseDelay).SetLoops(2, LoopType.Yoyo);
                pulse.OnComplete(() => {
                    pulse.Restart(true);
                });
            });
        }

        /// <summary>
        /// Each snowflake starts at its wave offset plus its index times Delay. With the defaults,
        /// element 3 of wave 1 starts at 0.3 s, of wave 2 at 0.2 + 0.3 = 0.5 s and of wave 3 at
        /// 2 × 0.2 + 0.3 = 0.7 s. The pulse delay alternates between 0.5 and 0.1, so neighbouring
        /// snowflakes pulse out of step.
        /// </summary>
        public void StartFreeze() {
            for (var i = 0; i < this.SnowflakesWave01.Length; i++) {
                this.AnimateSnowflake(this.SnowflakesWave01[i], i * this.Delay, i % 2 == 0 ? 0.5f : 0.1f);
            }
            for (var i = 0; i < this.SnowflakesWave02.Length; i++) {
                this.AnimateSnowflake(this.SnowflakesWave02[i], this.FadeInPerWaveDelay + i * this.Delay, i % 2 == 0 ? 0.5f : 0.1f);
            }
            for (var i = 0; i < this.SnowflakesWave03.Length; i++) {
                this.AnimateSnowflake(this.SnowflakesWave03[i], 2 * this.FadeInPerWaveDelay + i * this.Delay, i % 2 == 0 ? 0.5f : 0.1f);
            }
        }
        /// <summary>
        /// DOKill stops both the fade-in and the looping pulse, so neither can override the fade to
        /// zero.
        /// </summary>
        public void StopFreeze() {
            foreach (var snowflake in this.SnowflakesWave01) {
                snowflake.DOKill();
                snowflake.DOFade(0f, this.FadeOutDuration).SetEase(this.FadeOutEase);
            }
			foreach (var snowflake in this.SnowflakesWave02) {
				snowflake.DOKill();
				snowflake.DOFade(0f, this.FadeOutDuration).SetEase(this.FadeOutEase);
			}
			foreach (var snowflake in this.SnowflakesWave03) {
				snowflake.DOKill();
				snowflake.DOFade(0f, this.FadeOutDuration).SetEase(this.FadeOutEase);
			}
        }
    }
}
