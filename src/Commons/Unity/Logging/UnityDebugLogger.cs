/*
 * Adds to the debug logger an overload of every level, tagged or not, that also takes an engine
 * Object as context. The context-free members from DebugLogger and Logger remain, so a subclass
 * must implement both sets.
 */
using System;

using Commons.Logging;

using Object = UnityEngine.Object;

namespace Commons.Unity.Logging
{
    /// <summary>
    /// A debug logger whose messages may name the engine object they concern.
    /// </summary>
    public abstract class UnityDebugLogger : DebugLogger
    {
        public abstract void Debug(object message, Object context);

        public abstract void DebugT(string tag, object message, Object context);

        public abstract void Info(object message, Object context);

        public abstract void InfoT(string tag, object message, Object context);

        public abstract void Warn(object message, Object context);

        public abstract void WarnT(string tag, object message, Object context);

        public abstract void Error(object message, Object context);

        public abstract void ErrorT(string tag, object message, Object context);

        /// <summary>
        /// The exception comes before the context, in the same order as Logger's ErrorT(tag,
        /// message, e).
        /// </summary>
        public abstract void ErrorT(string tag, object message, Exception e, Object context);
    }
}
