/*
 * Fades the Graphic on this object between transparent and opaque with DOTween to darken the view
 * and restore it. Awake makes it transparent, StartBlackout tweens alpha to 1 and StopBlackout
 * ends any running fade before tweening back to 0.
 */
using Commons.Unity.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Quiz
{
    [RequireComponent(typeof(Graphic))]
    public class BlackoutEffectOverlay : MonoBehaviour
    {
        private Graphic image;

        [Header("Fade In")] public float FadeInDuration = 1;

        public Ease FadeInEase = Ease.OutCubic;

        [Header("Fade Out")] public float FadeOutDuration = 0.4f;

        public Ease FadeOutEase = Ease.OutCubic;

        private void Awake()
        {
            image = GetComponent<Graphic>();

            image.SetOpacity(0f);
        }

        private System.Collections.IEnumerator Start()
        {
            yield break;
        }

        public void StartBlackout()
        {
            image.DOFade(endValue: 1, duration: FadeInDuration)
                .SetEase(FadeInEase);
        }

        public void StopBlackout()
        {
            // Jumps an unfinished fade-in to its end so it cannot keep raising alpha while the
            // fade-out runs.
            image.DOComplete();
            image.DOFade(endValue: 0, duration: FadeOutDuration)
                .SetEase(FadeOutEase);
        }
    }
}
