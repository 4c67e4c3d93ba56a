/*
 * Fades a Graphic in, pulses its opacity until stopped, then fades it out. Awake caches the
 * Graphic and makes it transparent. StartRush queues three tweens by delay: a fade to full
 * opacity, a single drop to MiddleOpacity, and then an endless yoyo back toward 1. StopRush ends
 * these tweens before it fades to 0.
 */
using Commons.Unity.UI;
using DG.Tweening;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Quiz {
    [RequireComponent(typeof(Graphic))]
    public class RushEffectOverlay : MonoBehaviour {
        Graphic image;

        [Header("Fade In")]
        public float FadeInDuration = 1f;
        public Ease FadeInEase = Ease.OutCubic;

        [Header("Loop")]
        public float MiddleOpacity = 0.5f;
        public float LoopDuration = 1f;
        public Ease LoopEase = Ease.InCubic;

        [Header("Fade Out")]
        public float FadeOutDuration = 0.4f;
        public Ease FadeOutEase = Ease.OutCubic;

        void Awake() {
            image = GetComponent<Graphic>();
            // Starts invisible, so the overlay only appears once StartRush runs.
            image.SetOpacity(0);
        }

        public void StartRush() {
            image
                .DOFade(1, FadeInDuration)
                .SetEase(FadeInEase);

            // Delayed until the fade-in ends, so it begins from full opacity.
            image
                .DOFade(MiddleOpacity, LoopDuration)
                .SetDelay(FadeInDuration)
                .SetEase(LoopEase.Reverse());

            // With the default durations, this starts at 2s (1 + 1), when the drop has reached
            // MiddleOpacity, and then swings between MiddleOpacity and 1 forever.
            image
                .DOFade(1, LoopDuration)
                .SetDelay(FadeInDuration + LoopDuration)
                .SetEase(LoopEase)
                .SetLoops(-1, LoopType.Yoyo);
        }

        public void StopRush() {
            // Complete and kill the running tweens so the looping pulse cannot fight the fade to
            // 0.
            image.DOComplete();
            image.DOKill();

            // Fades from whatever alpha the stop leaves down to 0.
            image
                .DOFade(0, FadeOutDuration)
                .SetEase(FadeOutEase);
        }
    }
}
