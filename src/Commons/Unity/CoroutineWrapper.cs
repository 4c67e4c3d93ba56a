/*
 * Holds at most one coroutine started on a given MonoBehaviour so it can be stopped later. Wrap
 * records it and Stop halts and forgets it, and both return the wrapper for chaining.
 */
using UnityEngine;

namespace Commons.Unity
{
    public class CoroutineWrapper
    {
        private MonoBehaviour handler;
        private Coroutine coroutine;

        public CoroutineWrapper(MonoBehaviour handler)
        {
            this.handler = handler;
        }

        public CoroutineWrapper Wrap(Coroutine coroutine)
        {
            // Replaces any previously wrapped coroutine without stopping it.
            this.coroutine = coroutine;
            return this;
        }

        public CoroutineWrapper Stop()
        {
            // Calling Stop twice, or before Wrap, does nothing because the field is cleared after
            // stopping.
            if (coroutine != null)
            {
                handler.StopCoroutine(coroutine);
                coroutine = null;
            }

            return this;
        }
    }
}
