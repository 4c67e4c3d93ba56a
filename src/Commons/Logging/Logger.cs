using System;

namespace Commons.Logging
{
    /// <summary>
    /// An engine-independent logger: messages at info, warning and error level, with or without a
    /// tag.
    /// </summary>
    public abstract class Logger
    {
        public abstract void Info(object message);

        public abstract void InfoT(string tag, object message);

        public abstract void Warn(object message);

        public abstract void WarnT(string tag, object message);

        public abstract void Error(object message);

        public abstract void ErrorT(string tag, object message);

        public abstract void ErrorT(string tag, object message, Exception e);
    }
}
