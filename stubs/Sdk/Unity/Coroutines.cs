// Stand-in for Unity's coroutine scheduling and yield instructions (the engine is not here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            Stack.Push(routine);
        }

        internal MonoBehaviour Owner { get; }
        internal IEnumerator Routine { get; }
        internal Stack<IEnumerator> Stack { get; } = new Stack<IEnumerator>();
        internal bool Done { get; set; }
        internal object Waiting { get; set; }
        internal long YieldTick { get; set; }
        internal float ResumeAt { get; set; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float seconds;
        private float until = -1;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                {
                    until = Time.realtimeSinceStartup + seconds;
                }
                return Time.realtimeSinceStartup < until;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        /// <summary>
        /// Fixed at 0.9 until done in this stub; Unity reports progress rising from 0 as the work
        /// proceeds.
        /// </summary>
        public float progress => isDone ? 1f : 0.9f;

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }

    /// <summary>Runs coroutines: the first step at once, later steps from the frame loop.</summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in running.Where(c => c.Owner == owner && c.Routine == routine))
            {
                c.Done = true;
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.Where(c => c.Owner == owner))
            {
                c.Done = true;
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in running)
            {
                c.Done = true;
            }
            running.Clear();
        }

        /// <summary>Resumes those whose wait is over; endOfFrame picks the WaitForEndOfFrame ones.</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.Done && !c.Owner)
                {
                    c.Done = true;
                }
                if (!c.Done && (c.Waiting is WaitForEndOfFrame) == endOfFrame && IsReady(c))
                {
                    Step(c);
                }
            }
            running.RemoveAll(c => c.Done);
        }

        private static bool IsReady(Coroutine c)
        {
            switch (c.Waiting)
            {
                case WaitForEndOfFrame _:
                    return true;
                case WaitForSeconds _:
                    return c.YieldTick < EngineLoop.Tick && Time.time >= c.ResumeAt;
                case Coroutine other:
                    return other.Done;
                case AsyncOperation operation:
                    return operation.isDone;
                case CustomYieldInstruction custom:
                    return c.YieldTick < EngineLoop.Tick && !Safe(() => custom.keepWaiting, c);
                // WaitForFixedUpdate, null and any other yielded value land here and resume on the
                // next tick; Unity resumes WaitForFixedUpdate only after the next physics step.
                default:
                    return c.YieldTick < EngineLoop.Tick;
            }
        }

        private static bool Safe(Func<bool> check, Coroutine c)
        {
            try
            {
                return check();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.Done = true;
                return true;
            }
        }

        private static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                IEnumerator top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Done = true;
                    return;
                }
                if (c.Done)
                {
                    return;
                }
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0)
                    {
                        c.Done = true;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested && yielded is not CustomYieldInstruction)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                c.Waiting = yielded;
                c.YieldTick = EngineLoop.Tick;
                if (yielded is WaitForSeconds wait)
                {
                    c.ResumeAt = Time.time + wait.Seconds;
                }
                return;
            }
        }
    }
}
