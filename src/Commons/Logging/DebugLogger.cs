namespace Commons.Logging
{
    /// <summary>
    /// A logger that also takes messages at debug level.
    /// </summary>
    public abstract class DebugLogger : Logger
    {
        public abstract void Debug(object message);

        public abstract void DebugT(string tag, object message);
    }
}
