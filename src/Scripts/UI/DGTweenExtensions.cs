/*
 * Maps a DOTween ease to its mirror curve so a tween can be played with the opposite acceleration
 * profile. Each In ease swaps with its matching Out ease. Eases with no paired counterpart fall
 * through to the default branch and come back unchanged; these include Linear, plain Flash, the
 * internal values, Unset and every InOut ease.
 */
using DG.Tweening;

namespace Scripts.UI {
    public static class DGTweenExtensions {
        /// <summary>
        /// For example, Ease.InQuad.Reverse() yields Ease.OutQuad, and reversing that result gives
        /// InQuad again.
        /// </summary>
        public static Ease Reverse(this Ease ease) {
            switch (ease) {
                case Ease.InQuad: return Ease.OutQuad;
                case Ease.OutQuad: return Ease.InQuad;

                case Ease.InCubic: return Ease.OutCubic;
                case Ease.OutCubic: return Ease.InCubic;

                case Ease.InQuart: return Ease.OutQuart;
                case Ease.OutQuart: return Ease.InQuart;

                case Ease.InQuint: return Ease.OutQuint;
                case Ease.OutQuint: return Ease.InQuint;

                case Ease.InSine: return Ease.OutSine;
                case Ease.OutSine: return Ease.InSine;

                case Ease.InExpo: return Ease.OutExpo;
                case Ease.OutExpo: return Ease.InExpo;

                case Ease.InCirc: return Ease.OutCirc;
                case Ease.OutCirc: return Ease.InCirc;

                case Ease.InElastic: return Ease.OutElastic;
                case Ease.OutElastic: return Ease.InElastic;

                case Ease.InBack: return Ease.OutBack;
                case Ease.OutBack: return Ease.InBack;

                case Ease.InBounce: return Ease.OutBounce;
                case Ease.OutBounce: return Ease.InBounce;

                case Ease.InFlash: return Ease.OutFlash;
                case Ease.OutFlash: return Ease.InFlash;

                case Ease.Linear:
                case Ease.INTERNAL_Zero:
                case Ease.INTERNAL_Custom:
                case Ease.Flash:
                case Ease.Unset:
                default: return ease;
            }
        }
    }
}
