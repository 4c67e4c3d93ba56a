// Stand-in for DOTween (outside code, not here): the DOTween entry points, the eases and the component that runs the
// tweens each frame. A small replacement written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash,
        INTERNAL_Zero,
        INTERNAL_Custom
    }

    public interface IDOTweenInit
    {
    }

    public static class DOTween
    {
        /// <summary>The tweens that are not nested, in the order they were made.</summary>
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent component;

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            // The three arguments are ignored in this stub, unlike DOTween, where Init applies
            // them as the recycling, safe mode and log behaviour settings.
            return Component();
        }

        public static Sequence Sequence()
        {
            return Register(new Sequence());
        }

        /// <summary>Tweens a virtual value from startValue, handing each step to the setter.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Make<float, float, FloatOptions>(() => startValue, setter, endValue, duration, (a, b, t) => a + (b - a) * t, null);
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make<int, int, NoOptions>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t), null);
        }

        /// <summary>Kills the tweens on the target; with complete, they first jump to their end. Returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            // This stub only matches a tween's target, unlike DOTween, where Kill also kills
            // tweens whose id equals the given object.
            return ForTarget(targetOrId, tween => tween.Kill(complete));
        }

        internal static TweenerCore<T1, T2, TOptions> Make<T1, T2, TOptions>(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue,
            float duration, Func<T1, T2, float, T1> evaluate, object target) where TOptions : struct
        {
            var tween = new TweenerCore<T1, T2, TOptions>(getter, setter, endValue, duration, evaluate);
            tween.target = target;
            return Register(tween);
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && Equals(tween.target, target))
                {
                    action(tween);
                    count++;
                }
            }
            return count;
        }

        internal static YieldInstruction WaitForCompletion(Tween tween)
        {
            return Component().StartCoroutine(WaitUntilDone(tween));
        }

        private static IEnumerator WaitUntilDone(Tween tween)
        {
            while (tween.active && !tween.completed)
            {
                yield return null;
            }
        }

        private static T Register<T>(T tween) where T : Tween
        {
            Component();
            tweens.Add(tween);
            return tween;
        }

        /// <summary>The component that runs the tweens, on a hidden object made on first use and kept across scenes.</summary>
        private static DOTweenComponent Component()
        {
            if (component == null)
            {
                var gameObject = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(gameObject);
                component = gameObject.AddComponent<DOTweenComponent>();
            }
            return component;
        }

        /// <summary>Drops every tween when their component goes (unless a newer one already runs).</summary>
        internal static void Clear(DOTweenComponent destroyed)
        {
            if (component == null || ReferenceEquals(component, destroyed))
            {
                tweens.Clear();
                component = null;
            }
        }

        /// <summary>One frame for every playing tween. In safe mode, as here, a tween whose target was destroyed or
        /// whose update throws is killed.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active || !tween.playing || tween.parent != null)
                {
                    continue;
                }
                if (tween.TargetDestroyed())
                {
                    tween.Kill(false);
                    continue;
                }
                try
                {
                    tween.Tick(deltaTime);
                    if (tween.completed)
                    {
                        tween.Kill(false);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween safe mode: a tween was killed after an error: " + e);
                    tween.Kill(false);
                }
            }
            tweens.RemoveAll(tween => !tween.active);
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>Runs the tweens in its Update, with the frame's scaled time; the tweens go with it when it is destroyed.</summary>
    public class DOTweenComponent : MonoBehaviour, IDOTweenInit
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }

        private void OnDestroy()
        {
            DOTween.Clear(this);
        }
    }

    /// <summary>The ease curves: time 0..1 in, eased progress out (0 at the start, 1 at the end).</summary>
    internal static class EaseCurves
    {
        private const float BackOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                // This stub runs Flash, InFlash, OutFlash and InOutFlash as plain linear or quad
                // curves, unlike DOTween, where these eases flash back and forth and the overshoot
                // sets the number of flashes.
                case Ease.Linear:
                case Ease.Flash:
                case Ease.INTERNAL_Custom:
                    return t;
                case Ease.INTERNAL_Zero:
                    return 1f;
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
                case Ease.InOutSine: return (1f - MathF.Cos(MathF.PI * t)) / 2f;
                case Ease.InQuad:
                case Ease.InFlash:
                    return In(t, 2);
                case Ease.Unset:
                case Ease.OutQuad:
                case Ease.OutFlash:
                    return Out(t, 2);
                case Ease.InOutQuad:
                case Ease.InOutFlash:
                    return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f)
                    {
                        return t <= 0f ? 0f : 1f;
                    }
                    return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InCirc: return 1f - MathF.Sqrt(1f - t * t);
                case Ease.OutCirc: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f
                        : (MathF.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
                case Ease.InElastic: return 1f - OutElastic(1f - t);
                case Ease.OutElastic: return OutElastic(t);
                case Ease.InOutElastic: return t < 0.5f ? (1f - OutElastic(1f - 2f * t)) / 2f : (1f + OutElastic(2f * t - 1f)) / 2f;
                case Ease.InBack: return InBack(t);
                case Ease.OutBack: return 1f - InBack(1f - t);
                case Ease.InOutBack: return t < 0.5f ? InBack(2f * t) / 2f : 1f - InBack(2f - 2f * t) / 2f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                default: return t;
            }
        }

        private static float In(float t, int power)
        {
            return MathF.Pow(t, power);
        }

        private static float Out(float t, int power)
        {
            return 1f - MathF.Pow(1f - t, power);
        }

        private static float InOut(float t, int power)
        {
            return t < 0.5f ? In(2f * t, power) / 2f : 1f - In(2f - 2f * t, power) / 2f;
        }

        private static float InBack(float t)
        {
            return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
        }

        /// <summary>A sine wave that dies out, overshooting the end a few times (period 0.3).</summary>
        private static float OutElastic(float t)
        {
            if (t <= 0f || t >= 1f)
            {
                return t <= 0f ? 0f : 1f;
            }
            return MathF.Pow(2f, -10f * t) * MathF.Sin((t - 0.075f) * 2f * MathF.PI / 0.3f) + 1f;
        }

        /// <summary>Four parabolic bounces of shrinking height that settle on 1.</summary>
        private static float OutBounce(float t)
        {
            const float n = 7.5625f;
            if (t < 1f / 2.75f)
            {
                return n * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return n * t * t + 0.984375f;
        }
    }
}
