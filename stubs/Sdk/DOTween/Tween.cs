// Stand-in for DOTween (outside code, not here): the tween types. A small replacement written from the game's calls.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum ScrambleMode
    {
        None,
        All,
        Uppercase,
        Lowercase,
        Numerals,
        Custom
    }

    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }

    /// <summary>
    /// A tween's own timeline runs from 0 to duration × loops (the delay comes before it). Moving on it sets the
    /// animated values and fires the callbacks, for a tween on its own as for one nested in a Sequence.
    /// </summary>
    public abstract class Tween : ABSSequentiable
    {
        /// <summary>Set while a tween completes without its callbacks.</summary>
        private static bool muted;

        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;
        internal Sequence parent;
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool completed;
        internal float delayElapsed;
        internal float position;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>Called once, when the tween first moves (for a tweener: reads its start value).</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Sets the values for a time inside one loop, 0 to duration.</summary>
        internal abstract void ApplyLoopTime(float time);

        internal static void Fire(TweenCallback callback)
        {
            if (!muted && callback != null)
            {
                callback();
            }
        }

        /// <summary>A frame of a tween that is not nested: the delay first, then the timeline.</summary>
        internal void Tick(float deltaTime)
        {
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                {
                    return;
                }
                deltaTime = delayElapsed - delay;
            }
            Goto(position + deltaTime);
        }

        internal void Goto(float to)
        {
            float full = FullDuration;
            to = Math.Clamp(to, 0f, full);
            if (!started)
            {
                started = true;
                Startup();
                Fire(onStart);
            }
            else if (to == position && completed == (to >= full))
            {
                return;
            }
            int fromLoop = LoopIndex(position);
            if (LoopIndex(to) > fromLoop)
            {
                // Finish the loop that was left, then go back to the start for a restarting loop.
                ApplyLoopTime(loopType == LoopType.Yoyo && fromLoop % 2 == 1 ? 0f : duration);
                if (loopType == LoopType.Restart)
                {
                    ApplyLoopTime(0f);
                }
            }
            position = to;
            ApplyLoopTime(LoopTime(to));
            Fire(onUpdate);
            bool done = to >= full;
            if (done && !completed)
            {
                completed = true;
                Fire(onComplete);
            }
            else if (!done)
            {
                completed = false;
            }
        }

        /// <summary>Back to the start values, without callbacks (a started tween only).</summary>
        internal void Rewind()
        {
            if (!started || (position == 0f && !completed))
            {
                return;
            }
            position = 0f;
            completed = false;
            ApplyLoopTime(0f);
        }

        internal void Complete(bool withCallbacks)
        {
            if (!active || parent != null || loops < 0)
            {
                return;
            }
            muted = !withCallbacks;
            try
            {
                Goto(FullDuration);
            }
            finally
            {
                muted = false;
            }
            Kill(false);
        }

        internal void Kill(bool complete)
        {
            if (!active || parent != null)
            {
                return;
            }
            if (complete)
            {
                Complete(true);
                if (!active)
                {
                    return;
                }
            }
            active = false;
            Fire(onKill);
        }

        internal void Restart(bool includeDelay, float changeDelayTo)
        {
            if (!active || parent != null)
            {
                return;
            }
            if (changeDelayTo >= 0f)
            {
                delay = changeDelayTo;
            }
            delayElapsed = includeDelay ? 0f : delay;
            Rewind();
            playing = true;
        }

        /// <summary>Safe mode: whether the target, or a nested tween's target, is a destroyed Unity object.</summary>
        internal virtual bool TargetDestroyed()
        {
            return target is UnityEngine.Object unityObject && !unityObject;
        }

        private int LoopIndex(float time)
        {
            if (duration <= 0f)
            {
                return 0;
            }
            int index = (int)(time / duration);
            return loops > 0 && index >= loops ? loops - 1 : index;
        }

        private float LoopTime(float time)
        {
            int index = LoopIndex(time);
            float local = Math.Clamp(time - index * duration, 0f, duration);
            return loopType == LoopType.Yoyo && index % 2 == 1 ? duration - local : local;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>Tweens nested at positions on its timeline, in the order they were added.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();
        private float lastInsert;
        private float lastTime;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Add(float atPosition, Tween tween)
        {
            // A tween can be nested once only (DOTween refuses the second time too).
            if (tween == null || tween == this || tween.parent != null || !tween.active || started)
            {
                return;
            }
            DOTween.tweens.Remove(tween);
            tween.parent = this;
            if (tween.loops < 0)
            {
                tween.loops = 1;
            }
            tween.sequencedPosition = atPosition + tween.delay;
            tween.delay = 0f;
            children.Add(tween);
            lastInsert = atPosition;
            duration = Math.Max(duration, tween.sequencedPosition + tween.FullDuration);
        }

        internal void AddCallback(float atPosition, TweenCallback callback)
        {
            Add(atPosition, new SequenceCallback { onComplete = callback });
        }

        internal float LastInsert => lastInsert;

        internal override void ApplyLoopTime(float time)
        {
            float eased = duration > 0f ? EaseCurves.Evaluate(ease, time / duration) * duration : time;
            bool forward = eased >= lastTime;
            lastTime = eased;
            for (int i = 0; i < children.Count; i++)
            {
                Tween child = children[forward ? i : children.Count - 1 - i];
                float relative = eased - child.sequencedPosition;
                if (relative < 0f)
                {
                    child.Rewind();
                }
                else
                {
                    child.Goto(relative);
                }
            }
        }

        internal override bool TargetDestroyed()
        {
            return base.TargetDestroyed() || children.Exists(child => child.TargetDestroyed());
        }

        private sealed class SequenceCallback : Tween
        {
            internal override void ApplyLoopTime(float time)
            {
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class ABSSequentiable
    {
        internal float sequencedPosition;
    }

    /// <summary>Moves a value from what the getter gives at its start to the end value.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly DOGetter<T1> getter;
        private readonly DOSetter<T1> setter;
        private readonly T2 endValue;
        private readonly Func<T1, T2, float, T1> evaluate;
        private T1 startValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> evaluate)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
            this.evaluate = evaluate;
            ease = Ease.OutQuad;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void ApplyLoopTime(float time)
        {
            float t = duration > 0f ? time / duration : 1f;
            setter(evaluate(startValue, endValue, EaseCurves.Evaluate(ease, t)));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions
    {
    }

    public struct FloatOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct StringOptions
    {
    }
}
