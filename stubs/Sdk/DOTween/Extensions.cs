// Stand-in for DOTween (outside code, not here): the settings, control and shortcut extension methods the game calls.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>Waits before the tween starts; nested in a Sequence, it moves the tween later instead.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t.parent == null && !t.started)
            {
                t.delay = delay;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return t.SetLoops(loops, t.loopType);
        }

        /// <summary>-1 loops forever (once only when nested in a Sequence).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t.parent == null && !t.started)
            {
                t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t);
            return s;
        }

        /// <summary>Nests the tween at the start of the one added last.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Add(s.LastInsert, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (!s.started)
            {
                s.duration += interval;
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.AddCallback(s.duration, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        /// <summary>Jumps to the end (not for endless loops) and kills the tween.</summary>
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            t.Complete(withCallbacks);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t.Kill(complete);
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            t.Restart(includeDelay, changeDelayTo);
        }

        /// <summary>For a coroutine: waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return DOTween.WaitForCompletion(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make<Vector3, Vector3, VectorOptions>(() => target.localScale, x => target.localScale = x, endValue, duration,
                Lerp.Unclamped, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.Make<Vector3, Vector3, VectorOptions>(() => target.localScale,
                x => target.localScale = new Vector3(x.x, target.localScale.y, target.localScale.z), new Vector3(endValue, 0f, 0f),
                duration, Lerp.Unclamped, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Make<Vector3, Vector3, VectorOptions>(() => target.localScale,
                x => target.localScale = new Vector3(target.localScale.x, x.y, target.localScale.z), new Vector3(0f, endValue, 0f),
                duration, Lerp.Unclamped, target);
        }

        /// <summary>Completes the target's tweens (endless loops excepted). Returns how many were found.</summary>
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.ForTarget(target, tween => tween.Complete(withCallbacks));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.ForTarget(target, tween => tween.playing = false);
        }
    }

    /// <summary>The uGUI shortcuts. Snapping to whole numbers is accepted and not done.</summary>
    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Make<Color, Color, ColorOptions>(() => target.color, x => target.color = x, endValue, duration, Lerp.Unclamped, target);
        }

        /// <summary>Writes the end text over the start text from the left, a share of the characters per step.</summary>
        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration,
            bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return DOTween.Make<string, string, StringOptions>(() => target.text, x => target.text = x, endValue ?? "", duration,
                (a, b, t) =>
                {
                    // richTextEnabled, scrambleMode and scrambleChars are ignored in this stub, so
                    // rich-text tags are revealed character by character and no scramble
                    // characters are shown, unlike DOTween, which keeps tags whole and can fill
                    // the unwritten part with random characters.
                    int shown = (int)Math.Round(b.Length * Math.Clamp(t, 0f, 1f));
                    return b.Substring(0, shown) + (shown < a.Length ? a.Substring(shown) : "");
                }, target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration,
            bool snapping = false)
        {
            return DOTween.Make<Vector2, Vector2, VectorOptions>(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue,
                duration, Lerp.Unclamped, target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration,
            bool snapping = false)
        {
            return DOTween.Make<Vector2, Vector2, VectorOptions>(() => target.anchoredPosition,
                x => target.anchoredPosition = new Vector2(x.x, target.anchoredPosition.y), new Vector2(endValue, 0f), duration,
                Lerp.Unclamped, target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration,
            bool snapping = false)
        {
            return DOTween.Make<Vector2, Vector2, VectorOptions>(() => target.anchoredPosition,
                x => target.anchoredPosition = new Vector2(target.anchoredPosition.x, x.y), new Vector2(0f, endValue), duration,
                Lerp.Unclamped, target);
        }

        /// <summary>Moves to the end position while hopping numJumps times, each a parabola jumpPower high.</summary>
        public static Sequence DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration,
            bool snapping = false)
        {
            int jumps = Math.Max(1, numJumps);
            Tween move = DOTween.Make<Vector2, Vector2, VectorOptions>(() => target.anchoredPosition, x => target.anchoredPosition = x,
                endValue, duration, (a, b, t) =>
                {
                    float hop = t * jumps - MathF.Floor(t * jumps);
                    Vector2 along = Lerp.Unclamped(a, b, t);
                    return new Vector2(along.x, along.y + jumpPower * 4f * hop * (1f - hop));
                }, target).SetEase(Ease.Linear);
            Sequence sequence = DOTween.Sequence().Append(move).SetEase(Ease.OutQuad);
            sequence.target = target;
            return sequence;
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make<float, float, FloatOptions>(() => target.verticalNormalizedPosition, x => target.verticalNormalizedPosition = x,
                endValue, duration, (a, b, t) => a + (b - a) * t, target);
        }

        private static TweenerCore<Color, Color, ColorOptions> Fade(Graphic target, float endValue, float duration)
        {
            return DOTween.Make<Color, Color, ColorOptions>(() => target.color, x =>
            {
                Color color = target.color;
                target.color = new Color(color.r, color.g, color.b, x.a);
            }, new Color(0f, 0f, 0f, endValue), duration, Lerp.Unclamped, target);
        }
    }

    /// <summary>Unclamped interpolation, so eases that overshoot (Back, Elastic) go past the end value.</summary>
    internal static class Lerp
    {
        internal static Vector2 Unclamped(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        internal static Vector3 Unclamped(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static Color Unclamped(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }
}
